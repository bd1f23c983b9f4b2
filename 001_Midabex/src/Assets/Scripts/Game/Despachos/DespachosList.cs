using System.Collections.Generic;

namespace Assets.Scripts.Game.Despachos
{
    /// <summary>
    /// Despachos recibidos en la partida, por orden de llegada
    /// </summary>
    public class DespachosList : List<DespachoExecution>
    {
    }
}

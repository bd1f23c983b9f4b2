/*
 * Holds one dispatch received during a match. It stores the dispatch's localized name and
 * description, the match date on which it arrived, and two flags: whether it is a message and
 * whether it should be shown at once. Every field is readonly, so all of them are set once in the
 * constructor.
 */
using System;

namespace Assets.Scripts.Game.Despachos
{
    /// <summary>
    /// Despacho recibido en una fecha de la partida (suceso de tipo Business)
    /// </summary>
    public class DespachoExecution
    {
        public readonly LocalizedString Nombre;
        public readonly LocalizedString Descripcion;
        public readonly DateTime Fecha;
        public readonly bool EsMensaje;
        public readonly bool MostrarInmediatamente;

        public DespachoExecution(LocalizedString nombre, LocalizedString descripcion, DateTime fecha, bool esMensaje, bool mostrarInmediatamente)
        {
            Nombre = nombre;
            Descripcion = descripcion;
            Fecha = fecha;
            EsMensaje = esMensaje;
            MostrarInmediatamente = mostrarInmediatamente;
        }
    }
}

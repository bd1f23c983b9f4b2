namespace Midabex.Model
{
    /// <summary>
    /// Territorio sobre el que actúa un efecto
    /// </summary>
    public interface ITerritory
    {
    }
}

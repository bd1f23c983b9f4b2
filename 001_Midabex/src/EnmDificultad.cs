/// <summary>
/// Dificultad de la partida: Facil es el modo Rey y Normal el modo Emperador
/// </summary>
public enum EnmDificultad
{
    Facil,
    Normal
}

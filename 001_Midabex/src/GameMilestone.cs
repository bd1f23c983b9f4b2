/// <summary>
/// Hitos de publicación del juego, en orden cronológico: el hito actual abre periodos, personajes
/// y sucesos. El siguiente hito es el valor + 1; un valor mayor que 1000 no se alcanza nunca.
/// </summary>
public enum GameMilestone
{
    FIRST_RELEASE,
    SECOND_RELEASE
}

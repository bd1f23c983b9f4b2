/// <summary>
/// Logros de una campaña
/// </summary>
public static class LogrosCampana {
	/// <summary>
	/// Grado de éxito de una campaña; cada uno tiene su fondo (AtributosCampaña_*)
	/// </summary>
	public enum Puntos {
		Exito,
		ExitoPlus,
		ExitoPlusPlus,
		Perfecto
	}
}

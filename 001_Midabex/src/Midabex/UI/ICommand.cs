namespace Midabex.UI
{
	/// <summary>
	/// Comando de un decreto
	/// </summary>
	public interface ICommand
	{
	}

	/// <summary>
	/// Comandos en curso, que un comando consulta al prepararse
	/// </summary>
	public interface ICommandList
	{
		System.Collections.Generic.IEnumerable<ICommand> ListaComandos { get; }
	}

	/// <summary>
	/// Decreto de la configuración del juego
	/// </summary>
	public interface IDecreto
	{
		string LocalizedName();
		ICommand GetCommand();
	}

	/// <summary>
	/// Bonificación a una política que da un efecto
	/// </summary>
	[System.Serializable]
	public class PolicyBonification
	{
	}

	/// <summary>
	/// Tipo del evento que origina un efecto
	/// </summary>
	public enum EventType
	{
	}
}

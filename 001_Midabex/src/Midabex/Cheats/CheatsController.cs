using Midabex.Model;
using UnityEngine;


namespace Midabex.Cheats
{
	/// <summary>
	/// Controlador de los cheats de la aplicacion
	/// </summary>
	public class CheatsController : MonoBehaviour 
	{
		void Start()
		{
			Destroy(gameObject);
		}

		public void cheatIncPuntosDePoder(int cuantos)
		{

		}

		public void cheatChangeTimeScale(int newValue)
		{

		}

		public void cheatEndGame(int estrellas)
		{

		}
	}
}

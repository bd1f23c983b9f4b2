/*
 * Abstract base for cheat buttons: each subclass implements OnClick against a CheatsController,
 * and Start removes the component with DestroyImmediate.
 */
using Midabex.Cheats;
using UnityEngine;


namespace Midabex.Cheats
{
	public abstract class CheatButton : MonoBehaviour 
	{
		private CheatsController _cheatsController;

		public abstract void OnClick (CheatsController cheatsController);

		
		void Start()
		{
			DestroyImmediate(this);
		}
	}
}

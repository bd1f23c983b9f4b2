/*
 * Debug action that calls reset on the store controller, for wiring to a button or another
 * UnityEvent.
 */
using UnityEngine;

public class DebugReiniciarCompras : MonoBehaviour
{
	public void ReiniciarPersonajes ()
	{
        GameMgr.Instance.StoreController.reset();
	}
}

/*
 * Contract for an effect: its territory, effect type and opposition command.
 */
namespace Midabex.UI
{
	using Configuration;
	using Model;
	using UnityEngine;

	public interface IEffect
	{
		ITerritory Territory { set; get; }

		EndEffectEventArgs.EnumEffectType EffectType { set; get; }

		ICommand Command { get; }
	}
}

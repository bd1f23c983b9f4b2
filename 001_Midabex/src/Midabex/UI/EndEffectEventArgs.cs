/*
 * Event data sent when an effect ends: which event started it, which effect type it was, and
 * whether opposition occurred.
 */
namespace Midabex.UI
{
	using Model;
	using System;

	public class EndEffectEventArgs : EventArgs
	{
		/// <summary>
		/// Each member takes the integer of its simulation enum member, so the effect classes can
		/// cast between the two; Retorno is fixed at 12.
		/// </summary>
		public enum EnumEffectType
		{
			//Religiones
			Catolicos = (int) SimulationModel.EnmReligion.Catolicos,
			Protestantes = (int) SimulationModel.EnmReligion.Protestantes,
			Islam = (int) SimulationModel.EnmReligion.Islam,

			//Economía
			Terrestre = (int) SimulationModel.EnmEconomia.Terrestre,
			Maritimo = (int) SimulationModel.EnmEconomia.Maritimo,
			Interior = (int) SimulationModel.EnmEconomia.Interior,
			
			//Estamentos
			Nobleza = (int) SimulationModel.EnmEstamentos.Nobleza,
			Clero = (int) SimulationModel.EnmEstamentos.Clero,
			Burguesia = (int) SimulationModel.EnmEstamentos.Burguesia,

			Retorno = 12,
		}
			
		public EventType SourceEventType;
		public EnumEffectType EffectType;
		public bool Oposition;
		public EndEffectEventArgs (EventType eventType, EnumEffectType effectType, bool oposition = false)
		{
			SourceEventType = eventType;
			EffectType = effectType;
			Oposition = oposition;
		}
	}
}

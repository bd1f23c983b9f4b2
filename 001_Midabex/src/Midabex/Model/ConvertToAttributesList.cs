/*
 * Translates the simulation's religion, economy and estate enums into the single attribute list
 * used by policies. Each conversion matches members by name rather than by integer, so it does not
 * depend on the two enums sharing values. Any value outside the three named members throws.
 */
namespace Midabex.Model
{
	using Configuration;
	using System;

	public static class ConvertToAttributesList
	{
		public static Policies.EnmAttributesList EnmReligion (SimulationModel.EnmReligion religion)
		{
			switch (religion)
			{
				case SimulationModel.EnmReligion.Catolicos:
					return Policies.EnmAttributesList.Catolicos;
				case SimulationModel.EnmReligion.Islam:
					return Policies.EnmAttributesList.Islam;
				case SimulationModel.EnmReligion.Protestantes:
					return Policies.EnmAttributesList.Protestantes;
				// Reached only by an integer cast into the enum that matches none of the three
				// cases above.
				default:
					throw new Exception (string.Format("EnmReligion value {0} not recognized", religion));
			}
		}

		public static Policies.EnmAttributesList EnmEconomia (SimulationModel.EnmEconomia economia)
		{
			switch (economia)
			{
				case SimulationModel.EnmEconomia.Interior:
					return Policies.EnmAttributesList.Interior;
				case SimulationModel.EnmEconomia.Maritimo:
					return Policies.EnmAttributesList.Maritimo;
				case SimulationModel.EnmEconomia.Terrestre:
					return Policies.EnmAttributesList.Terrestre;
				// The same rule holds for economy: unmatched values throw instead of falling back
				// to a default attribute.
				default:
					throw new Exception (string.Format("EnmEconomia value {0} not recognized", economia));
			}
		}

		public static Policies.EnmAttributesList EnmEstamentos (SimulationModel.EnmEstamentos estamentos)
		{
			switch (estamentos)
			{
				case SimulationModel.EnmEstamentos.Burguesia:
					return Policies.EnmAttributesList.Burguesia;
				case SimulationModel.EnmEstamentos.Clero:
					return Policies.EnmAttributesList.Clero;
				case SimulationModel.EnmEstamentos.Nobleza:
					return Policies.EnmAttributesList.Nobleza;
				default:
					throw new Exception(string.Format("EnmEstamentos value {0} not recognized", estamentos));
			}
		}
	}
}

/*
 * Extension methods on the language manager that build display text for game concepts. Each one
 * forms a lookup key from a category prefix plus an enum or name, fetches the localized template
 * and fills its placeholders with values from the game model. Territory, policy tree, period and
 * attribute lookups feed into the result, goal and modifier sentences. Each phrase category's key
 * list is read on first request and kept in a static array, from which a random key is translated
 * on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Midabex.Configuration;
using Midabex.Happenings;
using Midabex.Model;
using static Midabex.Model.Policies;
using SmartLocalization;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Midabex.Util
{
	public static class LocalizationExtensionMethods
	{
		#region Tables

		/// <summary>
		/// These arrays store keys rather than translated text, so a random pick is still
		/// translated into the current language. They are never reset, so each category's key list
		/// is fixed after its first read.
		/// </summary>
		private static string[] _frasesDeGuerra;
		private static string[] _frasesDeHucha;
		private static string[] _frasesDeCarga;

		#endregion

		#region Territories

		public static string GetTerritoryName(this LanguageManager localization, Territory territory)
		{
			return GetTerritoryName(localization, territory.Name);
		}

		/// <summary>
		/// An enum's ToString gives the member name, so the key matches the one the string overload
		/// builds.
		/// </summary>
		public static string GetTerritoryName(this LanguageManager localization, SimulationModel.TerritoryNames territoryName)
		{
			return GetTerritoryName(localization, territoryName.ToString());
		}

		/// <summary>
		/// Every territory overload ends here: a name X becomes the key "Enum.TerritoryNames.X".
		/// </summary>
		public static string GetTerritoryName(this LanguageManager localization, string territoryName)
		{
			return localization.GetTextValue("Enum.TerritoryNames." + territoryName);
		}

		#endregion

		#region Mensajes a las decisiones

		/// <summary>
		///     Devuelve en la localización actual la frase correspondiente a un resultado de un reto.
		/// </summary>
		public static string GetResultString(this LanguageManager localization, GameHappeningResult result, RetoExecution retoEnEjecucion)
		{
			// The key suffix is the result type's enum member name.
			string resultadoString = localization.GetTextValue("Enum.GameHappeningResultType." + result.Tipo);
			// When the lookup gives null, a warning is logged and an empty string is returned
			// instead of a null or an unformatted template.
			if (resultadoString == null)
			{
				GameMgr.Warning("Imposible encontrar cadena localizada para 'Enum.GameHappeningResultType." + result.Tipo + "'");
				return string.Empty;
			}

			switch (result.Tipo)
			{
				case GameHappeningResult.GameHappeningResultType.AddPolitic:
				case GameHappeningResult.GameHappeningResultType.RemovePolitic:
					// The policy name comes from the command that launched the challenge. When
					// that command is not a PolicyCommand or has no policy, a default text fills
					// the second placeholder.
					PolicyCommand policyCommand = retoEnEjecucion.GetCommand() as PolicyCommand;
					if (policyCommand == null || policyCommand.GetPolicy() == null)
					{
						// The default text comes from the AddPolitic key for both the add and the
						// remove case.
						resultadoString = string.Format(resultadoString, GetPolicyTreeName(localization, result.Politica),
							localization.GetTextValue("Enum.GameHappeningResultType.AddPolitic.DefaultValue"));
					}
					else
					{
						resultadoString = string.Format(resultadoString, GetPolicyTreeName(localization, result.Politica), policyCommand.GetPolicy().NombreMostrado.toString());
					}
					break;
				case GameHappeningResult.GameHappeningResultType.AddTerritory:
					resultadoString = string.Format(resultadoString, GetTerritoryName(localization, result.Territorio));
					break;
				case GameHappeningResult.GameHappeningResultType.FidelityChange:
					// A change of exactly zero is treated as an increment.
					string moreOrLess = localization.GetTextValue(result.IncrementoFieles.PorcentajeFieles >= 0f ? "Enum.GameHappeningResultType.FidelityChange.Incremento" : "Enum.GameHappeningResultType.FidelityChange.Decremento");
					// A Global territory is replaced by the territory the challenge was launched
					// in. The fraction is scaled to a percentage and rounded with Math.Round's
					// round-half-to-even rule, so 0.125 gives 12.5 and then 12. The placeholders
					// are {0} territory, {1} percent and {2} direction word.
					resultadoString = string.Format(resultadoString,
						GetTerritoryName(localization, result.IncrementoFieles.Reino == SimulationModel.TerritoryNames.Global ? retoEnEjecucion.LaunchedIn : result.IncrementoFieles.Reino),
						Math.Round(result.IncrementoFieles.PorcentajeFieles*100f), moreOrLess);
					break;
				case GameHappeningResult.GameHappeningResultType.WinBattleInWar:
				case GameHappeningResult.GameHappeningResultType.LoseBattleInWar:
					resultadoString = string.Format(resultadoString,
						GetTerritoryName(localization, result.Territorio));
					break;
			}
			// Result types not handled in the switch return their template without formatting.
			return resultadoString;
		}

		public static string[] GetResultList(this LanguageManager localization, GameHappeningResultList results, RetoExecution retoEnEjecucion)
		{
			// Produces one string per result, in list order, with every result formatted against
			// the same running challenge.
			var retVal = new string[results.list.Count];
			for (int i = 0; i < results.list.Count; i++)
			{
				retVal[i] = GetResultString(localization, results.list[i], retoEnEjecucion);
			}
			return retVal;
		}

		#endregion

		#region Policy trees

		public static string GetPolicyTreeName(this LanguageManager localization, EnmPolicyTree tree)
		{
			return localization.GetTextValue("Enum.PolicyTree." + tree);
		}

		#endregion

		public static string GetObjetivoDescription(this LanguageManager localization, GameChallengueGoal goal, RetoExecution retoEnEjecucion)
		{
			// The key pattern is "Enum.GoalType.<goal>.Description", and the template is formatted
			// according to the goal type.
			string res = localization.GetTextValue("Enum.GoalType." + goal.Objetivo + ".Description");
			switch (goal.Objetivo)
			{
				case GameChallengueGoal.GoalType.ConseguirFieles:
					res = string.Format(res, GetTerritoryName(localization, goal.FielesAConseguir.Reino), Math.Round(goal.FielesAConseguir.PorcentajeFieles*100f));
					break;
				case GameChallengueGoal.GoalType.PagarPuntosPoder:
					// The cast throws InvalidCastException unless the running challenge is a
					// RetoPagable.
					res = string.Format(res, ((RetoPagable) retoEnEjecucion).Target);
					break;
				case GameChallengueGoal.GoalType.LlenarHucha:
					// Battle challenges switch to a dedicated template before formatting. Both
					// templates receive 1 as {0} and the payable target as {1}.
					if (retoEnEjecucion.Description.HappeningPolicy == GameHappeningDescription.EnmHappeningPolicy.Batalla)
					{
						res = localization.GetTextValue("Enum.GoalType.LlenarHuchaBatalla.Description");
					}
					res = string.Format(res, 1, ((RetoPagable)retoEnEjecucion).Target);
					break;
			}
			return res;
		}

		public static string GetObjetivoFinalizado(this LanguageManager localization, RetoExecution retoEnEjecucion)
		{
			// Only the Success state counts as success, and every other finish state reads as
			// failure.
			bool success = retoEnEjecucion.State == RetoExecution.EnmFinishType.Success;
			return GetObjetivoFinalizado(localization, retoEnEjecucion.Description.Objetivo, success, retoEnEjecucion.Description.HappeningPolicy == GameHappeningDescription.EnmHappeningPolicy.Batalla);
		}

		public static string GetObjetivoFinalizado(this LanguageManager localization, GameChallengueGoal goal, bool success, bool esBatalla = false)
		{
			// The main template is fetched from the singleton instance, with suffix Success or
			// Failure, while the territory and battle lookups below use the passed manager.
			string res = LanguageManager.Instance.GetTextValue("Enum.GoalType." + goal.Objetivo + "." + (success ? "Success" : "Failure"));
			switch (goal.Objetivo)
			{
				case GameChallengueGoal.GoalType.ConseguirFieles:
					res = string.Format(res, GetTerritoryName(localization, goal.FielesAConseguir.Reino));
					break;
				case GameChallengueGoal.GoalType.LlenarHucha:
					if (esBatalla)
					{
						// The battle variant replaces the text and is returned without formatting.
						res = localization.GetTextValue("Enum.GoalType.LlenarHuchaBatalla." + (success ? "Success" : "Failure"));
					}
					break;
			}
			return res;
		}

		#region Fecha

		public static string GetFecha(this LanguageManager localization, DateTime dateTime)
		{
			// The key uses the name of the MonthName member whose value equals the month number
			// (1–12), and the year is appended after a space.
			return localization.GetTextValue("GUI.Mes." + Enum.GetName(typeof(MonthName), dateTime.Month)) + " " + dateTime.Year;
		}

		#endregion
		#region Hucha

		public static string[] GetFrasesDeGuerra(this LanguageManager localization)
		{
			// The null-coalescing assignment fills the cache on the first call, and later calls
			// return the same array.
			return _frasesDeGuerra ?? (_frasesDeGuerra = localization.GetKeysWithinCategory("Game.Hucha.WarFrases").ToArray());
		}

		public static string[] GetFrasesDeHucha(this LanguageManager localization)
		{
			return _frasesDeHucha ?? (_frasesDeHucha = localization.GetKeysWithinCategory("Game.Hucha.Frases").ToArray());
		}

		public static string[] GetFrasesDeCarga(this LanguageManager localization)
		{
			return _frasesDeCarga ?? (_frasesDeCarga = localization.GetKeysWithinCategory("GUI.LoadScreen.LoadPhrases").ToArray());
		}

		public static string GetRandomFraseDeGuerra(this LanguageManager localization)
		{
			return GetRandomFrase(localization, GetFrasesDeGuerra(localization));
		}

		public static string GetRandomFraseDeHucha(this LanguageManager localization)
		{
			return GetRandomFrase(localization, GetFrasesDeHucha(localization));
		}

		public static string GetRandomFraseDeCarga(this LanguageManager localization)
		{
			return GetRandomFrase(localization, GetFrasesDeCarga(localization));
		}

		private static string GetRandomFrase(LanguageManager localization, IList<string> frases)
		{
			// Range(int, int) excludes its upper bound, so with 3 keys the index is 0, 1 or 2. An
			// empty list gives an empty string rather than an out-of-range index.
			return frases.Count == 0 ? string.Empty : localization.GetTextValue(frases[Random.Range(0, frases.Count)]);
		}

		#endregion

		#region Atributos

		public static string GetAttributeName(this LanguageManager localization, EnmAttributesList attribute)
		{
			return GetAttributeName(localization, attribute.ToString());
		}

		public static string GetAttributeName(this LanguageManager localization, string attribute)
		{
			return localization.GetTextValue("Enum.Atributos." + attribute);
		}

		#endregion

		#region Modifiers

		public static string GetModifierTooltip(this LanguageManager localization, ModifierConfiguration modifier)
		{
			// Composite modifiers render recursively, with their children's tooltips joined by a
			// blank line from the two AppendLine calls. An empty composite gives an empty string.
			if (modifier is CompositeModifierConfiguration)
			{
				StringBuilder ret = new StringBuilder();
				var cmc = (CompositeModifierConfiguration) modifier;
				if (cmc.Count == 0)
					return string.Empty;
				ret.Append(GetModifierTooltip(localization, cmc[0]));
				for (int i = 1; i < cmc.Count; i++)
				{
					ret.AppendLine().AppendLine()
						.Append(GetModifierTooltip(localization, cmc[i]));
				}
				return ret.ToString();
			}
			else
			{
				// A leaf modifier's template is chosen by its type, and a missing template is
				// logged and yields an empty string.
				string res = localization.GetTextValue("Enum.ModifierType." + modifier.Tipo);
				if (res == null)
				{
					GameMgr.Warning("Wrong modifier type " + modifier.Tipo);
					return string.Empty;
				}
				switch (modifier.Tipo)
				{
					case ModifierConfiguration.EnumModifierType.BonusAAtributoEnTerritorio:
						// The placeholder order is period, attribute, territory, raw modification
						// value and direction word.
						res = string.Format(res,
							GetPeriodoName(localization, modifier.Periodo),
							GetAttributeName(localization, modifier.Attribute),
							GetTerritoryName(localization, modifier.Territorio),
							modifier.Modification,
							GetModifierDirection(localization, modifier.Modification));
						break;
					case ModifierConfiguration.EnumModifierType.BonusAPuntosDePoder:
					case ModifierConfiguration.EnumModifierType.FielesIniciales:
						res = string.Format(res,
							GetPeriodoName(localization, modifier.Periodo),
							GetTerritoryName(localization, modifier.Territorio),
							modifier.Modification,
							GetModifierDirection(localization, modifier.Modification));
						break;
					case ModifierConfiguration.EnumModifierType.DerogarGratis:
						res = string.Format(res, GetPeriodoName(localization, modifier.Periodo));
						break;
					case ModifierConfiguration.EnumModifierType.MultiplicadorDePuntuacion:
						res = string.Format(res, GetPeriodoName(localization, modifier.Periodo), modifier.Modification);
						break;
					case ModifierConfiguration.EnumModifierType.RebajasAPoliticas:
						// The modification is a fraction shown as a whole percentage, so 0.25
						// becomes 25.
						res = string.Format(res, GetPeriodoName(localization, modifier.Periodo), GetPolicyTreeName(localization, modifier.Arbol), UnityEngine.Mathf.RoundToInt(100f*modifier.Modification));
						break;
				}
				// Modifier types missing from the switch come back as an unformatted template.
				return res;
			}
		}

		/// <summary>
		/// The return type is object because the value only feeds string.Format arguments. A
		/// modification of zero counts as an increment.
		/// </summary>
		private static object GetModifierDirection(LanguageManager localization, float modification)
		{
			return localization.GetTextValue(modification >= 0f ? "Enum.ModifierType.Direction.Increment" : "Enum.ModifierType.Direction.Decrement");
		}

		#endregion
		#region Periods

		public static string GetPeriodoName(this LanguageManager localization, Periodo.EnumPeriodId periodo)
		{
			return localization.GetTextValue("Enum.PeriodName." + periodo);
		}
		#endregion
		#region Personajes

		public static string GetMessageForPersonajeDescription(this LanguageManager localization, PersonajeConfiguration personaje)
		{
			// Only the two gift types produce text, and every other character type yields an empty
			// string.
			string retVal = string.Empty;
			if (personaje.Tipo == PersonajeConfiguration.TipoPersonaje.RegaloPrimeraMision)
			{
				retVal = localization.GetTextValue("GUI.Tienda.RegaloPrimeraMision");
			}
			else if (personaje.Tipo == PersonajeConfiguration.TipoPersonaje.RegaloEpoca)
			{
				retVal = string.Format(localization.GetTextValue("GUI.Tienda.RegaloEpoca"), GetPeriodoName(localization, personaje.Epoca));
			}
			return retVal;
		}

		#endregion 
		#region Dificultad

		public static string GetDificultadSocialAlias(this LanguageManager localization, EnmDificultad dificultad)
		{
			// Any difficulty other than Facil maps to the difficult-mode alias.
			return localization.GetTextValue(dificultad == EnmDificultad.Facil ? "Social.AliasModoFacil" : "Social.AliasModoDificil");
		}
		
		#endregion
	}
}

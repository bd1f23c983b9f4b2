/*
 * Holds, as a Unity asset, the tunable numbers used by the game's formulas: coefficients for the
 * growth of fieles, four slopes for the growth of power points and a starting value for each
 * policy attribute. Every field is a FloatAttributeConfiguration created with a fixed Name, so a
 * fresh asset already carries its labels. Enumerating the asset yields the sixteen fields in a
 * fixed order, so callers can treat the set as a list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Midabex.Model;

namespace Midabex.Configuration
{
  // ScriptableObject que contiene los atributos de cada una de las fórmulas que usará
  // Charlie 5 Reyes y Reinas.
  [Serializable]
  public class FormulaAttributes : ScriptableObject, IEnumerable<FloatAttributeConfiguration>
  {
    /// <summary>
    /// The first three values shape the fieles growth formula. Their names are lowercase Spanish
    /// labels with spaces, written here rather than taken from an enum.
    /// </summary>
    [Header("Coeficientes de la función de crecimiento de fieles")]
    [Tooltip("Valor del coeficiente de multiplicación en la fórmula de incremento de fidelidad")]
    public FloatAttributeConfiguration CoeficienteFidelidad = new FloatAttributeConfiguration {Name="coeficiente fidelidad"};
    [Tooltip("Valor del exponente al que se elevan los fieles en el divisor de la fórmula")]
    public FloatAttributeConfiguration ExponenteFieles = new FloatAttributeConfiguration {Name="exponente fieles"};
    [Tooltip("Cuánto se reduce la generación de fieles por cada guerra activa. La velocidad se multiplica por 1 - este coeficiente por el nº de guerras")]    
    public FloatAttributeConfiguration CoeficienteGuerras = new FloatAttributeConfiguration {Name="coeficiente guerras"};
    /// <summary>
    /// Each slope is a separate value, and the code places no constraint between them.
    /// </summary>
    [Header("Coeficientes de la función de crecimiento de puntos de poder")]
    [Tooltip("Multiplicador hasta 25% de fieles")]
    public FloatAttributeConfiguration Pendiente1 = new FloatAttributeConfiguration() { Name = "pendiente 1" };
    [Tooltip("Multiplicador hasta 50% de fieles")]
    public FloatAttributeConfiguration Pendiente2 = new FloatAttributeConfiguration() { Name = "pendiente 2" };
    [Tooltip("Multiplicador hasta 75% de fieles")]
    public FloatAttributeConfiguration Pendiente3 = new FloatAttributeConfiguration() { Name = "pendiente 3" };
    [Tooltip("Multiplicador hasta 100% de fieles")]
    public FloatAttributeConfiguration Pendiente4 = new FloatAttributeConfiguration() { Name = "pendiente 4" };    
    /// <summary>
    /// Each starting value takes its Name from an enum member's ToString, which gives the member
    /// identifier, so ValorInicialPoliticaIslam is named "Islam". There are three religions, three
    /// economies and three estates, all starting at 0.
    /// </summary>
    [Header("Valores iniciales de atributos de políticas")]
    public FloatAttributeConfiguration ValorInicialPoliticaCatolicos = new FloatAttributeConfiguration() {Name=SimulationModel.EnmReligion.Catolicos.ToString(),StartingValue=0};
    public FloatAttributeConfiguration ValorInicialPoliticaProtestantes = new FloatAttributeConfiguration() { Name = SimulationModel.EnmReligion.Protestantes.ToString() , StartingValue = 0};
    public FloatAttributeConfiguration ValorInicialPoliticaIslam = new FloatAttributeConfiguration() { Name = SimulationModel.EnmReligion.Islam.ToString(), StartingValue = 0 };
    public FloatAttributeConfiguration ValorInicialPoliticaMaritimo = new FloatAttributeConfiguration() { Name = SimulationModel.EnmEconomia.Maritimo.ToString(), StartingValue = 0 };
    public FloatAttributeConfiguration ValorInicialPoliticaTerrestre = new FloatAttributeConfiguration() { Name = SimulationModel.EnmEconomia.Terrestre.ToString(), StartingValue = 0 };
    public FloatAttributeConfiguration ValorInicialPoliticaInterior = new FloatAttributeConfiguration() { Name = SimulationModel.EnmEconomia.Interior.ToString(), StartingValue = 0 };
    public FloatAttributeConfiguration ValorInicialPoliticaNobleza = new FloatAttributeConfiguration() { Name = SimulationModel.EnmEstamentos.Nobleza.ToString(), StartingValue = 0 };
    public FloatAttributeConfiguration ValorInicialPoliticaClero = new FloatAttributeConfiguration() { Name = SimulationModel.EnmEstamentos.Clero.ToString(), StartingValue = 0 };    
    public FloatAttributeConfiguration ValorInicialPoliticaBurguesia = new FloatAttributeConfiguration() { Name = SimulationModel.EnmEstamentos.Burguesia.ToString(), StartingValue = 0 };
    /// <summary>
    /// The non-generic enumerator delegates to the generic one, so both give the same sequence.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    /// <summary>
    /// This is an iterator, so each field is read when its item is reached, not when the enumerator
    /// is created. A new field only appears in the enumeration if a yield is added for it here.
    /// </summary>
    public IEnumerator<FloatAttributeConfiguration> GetEnumerator()
    {
      yield return CoeficienteFidelidad;
      yield return ExponenteFieles;
      yield return CoeficienteGuerras;
      yield return Pendiente1;
      yield return Pendiente2;
      yield return Pendiente3;
      yield return Pendiente4;
      yield return ValorInicialPoliticaCatolicos;
      yield return ValorInicialPoliticaProtestantes;
      yield return ValorInicialPoliticaIslam;
      yield return ValorInicialPoliticaMaritimo;
      yield return ValorInicialPoliticaTerrestre;
      yield return ValorInicialPoliticaInterior;
      yield return ValorInicialPoliticaNobleza;
      yield return ValorInicialPoliticaClero;
      yield return ValorInicialPoliticaBurguesia;
    }
  }  
}

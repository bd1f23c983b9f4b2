using System;
using UnityEngine;
using System.Linq;

namespace Midabex.Configuration
  {
  // Un periodo define los parámetros de un partido,
  // y guarda las misiones asociadas al mismo.
  [Serializable]
  public class Periodo
  {
    public enum EnumPeriodId { P1, P2, P3, P4, Todos };

    [Tooltip("Identificador del periodo")]
    public EnumPeriodId PeriodId;

    [Tooltip("Nombre del periodo que se mostrará en la pantalla de selección")]
    public LocalizedString Nombre;

    [Tooltip("Descripción del periodo que se mostrará en la pantalla de estadísticas, cuando no haya ningún territorio seleccionado")]
    public LocalizedString Description;
    [Tooltip("Tras qué capítulo está disponible el periodo")]
    public GameMilestone DisponibleDesde;
    public RoundConfigurationList Misiones;

    public int GetTotalEstrellas(EnmDificultad dificultad)
    {
      return Misiones.Sum(mision => mision.GetEstrellas(dificultad));
    }
    
    // Devuelve la siguiente misión abierta del periodo
    public RoundConfiguration GetNextOpenMission(EnmDificultad dificultad)
    {
      RoundConfiguration misionAnterior = null;
      foreach (RoundConfiguration mision in Misiones)
      {
        misionAnterior = mision;
        var dificultadDeMision = mision.GetDifficultyConfiguration(dificultad);
        if (!dificultadDeMision.Superado)
        {
          return mision;
        }
      }
      return misionAnterior;
    }    

    // Devuelve cierto si se han completado el 100% de la misiones en ese período
    public bool Completed(EnmDificultad dificultad)
    {
        return Misiones.All(mision => mision.Superado(dificultad));
    }
  }
}

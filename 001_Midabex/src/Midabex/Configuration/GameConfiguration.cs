/*
 * Holds game-wide settings in a Unity asset: the logger kind, the periods, the character list, the
 * decrees and the chance that a territory pin shows a character. It also defines a serializable
 * wrapper that makes a list of round configurations enumerable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Midabex.Util;
using UnityEngine;

namespace Midabex.Configuration
{
  public class GameConfiguration : ScriptableObject
  {
    public enum Logger { NullLogger, UnityLogger}

    public Logger LoggerType;

    public Periodo[] Periodos;
    [Tooltip("Probabilidad de que la chincheta mostrada en un territorio sea de personaje")]
    public float ProbabilityChinchetaPersonaje;
    public PersonajeList Personajes;
    public List<UI.IDecreto> Decretos;

    /// <summary>
    /// Scans the periods in order and returns the first whose PeriodId matches, or null if none
    /// does.
    /// </summary>
    public Periodo GetPeriodo(Periodo.EnumPeriodId id)
    {
      foreach (var periodo in Periodos)
      {
        if (periodo.PeriodId == id)
        {
          return periodo;
        } 
      }
      return null;
    }

    /// <summary>
    /// Creates a new logger on every call, and a LoggerType outside the enum returns null.
    /// </summary>
    public Midabex.Util.ILogger GetLogger()
    {
      switch (LoggerType)
      {
        case Logger.NullLogger:
          return new NullLogger();
        case Logger.UnityLogger:
          return new UnityLogger();
        default:
          return null;
      }
    }
  }

  [Serializable]
  public class RoundConfigurationList : IEnumerable<RoundConfiguration>
  {
    [SerializeField]
    public System.Collections.Generic.List<RoundConfiguration> List;

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public IEnumerator<RoundConfiguration> GetEnumerator()
    {
      return List.GetEnumerator();
    }
  }
}

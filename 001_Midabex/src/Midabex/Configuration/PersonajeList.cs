/*
 * Lists the available characters in a Unity asset and tracks up to three of them as used, in a
 * queue that stays in step with each character's Usado flag. Every call that alters the queue
 * raises UsadosListChange once, and calls that change nothing raise no event. The lookup helpers
 * scan Personajes in order and return the first match or null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Midabex.Configuration
{
  [Serializable]
  public class PersonajeList : ScriptableObject, IEnumerable<PersonajeConfiguration>
  {
    [Tooltip("Version de la lista. Para que la tienda funcione, si cambias la lista (o cualquiera de sus elementos) entre releases debes incrementarla")]
    public int Version;
    public List<PersonajeConfiguration> Personajes;

    /// <summary>
    /// The 3 is only the starting capacity; the limit of three is enforced by SetUsado.
    /// </summary>
    public Queue<PersonajeConfiguration> Usados = new Queue<PersonajeConfiguration>(3);

    public event EventHandler UsadosListChange;

    IEnumerator<PersonajeConfiguration> IEnumerable<PersonajeConfiguration>.GetEnumerator()
    {
      return Personajes.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return Personajes.GetEnumerator();
    }

    public Queue<PersonajeConfiguration> GetUsados()
    {
      return Usados;
    }

    /// <summary>
    /// With three already queued, the oldest is evicted and its flag cleared. For example, if A, B
    /// and C are queued, adding D leaves B, C and D, with A no longer used.
    /// </summary>
    public void SetUsado(PersonajeConfiguration personaje)
    {
      if (personaje.Usado)
      {
        return;
      }
      personaje.Usado = true;
      if (Usados.Count > 2)
      {
        var oldPersonidad = Usados.Dequeue();
        oldPersonidad.Usado = false;
      }
      Usados.Enqueue(personaje);
      OnUsadosListChange();
    }

    /// <summary>
    /// Cycles through the whole queue once, dropping entries equal to the character, so the others
    /// keep their order.
    /// </summary>
    public void SetSinUsar(PersonajeConfiguration personaje)
    {
      if (!personaje.Usado) return;
      personaje.Usado = false;
      // Queue no proporciona un mecanismo para borrar elementos de forma random,
      // así que sencillamente sacamos todos y reinsertamos los diferentes al
      // borrado.
      var count = Usados.Count;
      for (var i = 0; i < count; i++)
      {
        var queueElement = Usados.Dequeue();
        if (queueElement != personaje)
        {
          Usados.Enqueue(queueElement);
        }
      }
      OnUsadosListChange();
    }

    /// <summary>
    /// Clears each character's flag while draining the queue.
    /// </summary>
    public void RemoveAllUsados()
    {
      // Si la cola ya esta vacía no lanzamos el evento
      if(Usados.Count == 0) return;
        
      while (Usados.Count > 0)
      {
        var personajeUsado = Usados.Dequeue();
        personajeUsado.Usado = false;
      }
      OnUsadosListChange();
    }

    public void ChangeUsado(PersonajeConfiguration personaje)
    {
      if (personaje.Usado)
      {
        SetSinUsar(personaje);
      }
      else
      {
        SetUsado(personaje);
      }
    }

    protected virtual void OnUsadosListChange()
    {
      // Copying the handler first means a subscriber removed between the null check and the call
      // cannot cause a null invocation.
      var handler = UsadosListChange;
      if (handler != null) handler(this, EventArgs.Empty);
    }

    /// <summary>
    /// Compares with string.Equals, which is ordinal and case-sensitive. getByFQMarketId does the
    /// same against the prefixed id.
    /// </summary>
    public PersonajeConfiguration getByMarketId(string marketId)
    {
      foreach (var p in Personajes)
      {
        if (p.MarketId.Equals(marketId))
        {
          return p;
        }
      }
      return null;
    }

    public PersonajeConfiguration getByFQMarketId(string marketId)
    {
      foreach (var p in Personajes)
      {
        if (p.GetFQMarketId().Equals(marketId))
        {
          return p;
        }
      }
      return null;
    }

    /// <summary>
    /// Only Episodio characters match a milestone, and only RegaloEpoca characters match a period
    /// gift.
    /// </summary>
    public PersonajeConfiguration getByMilestone(GameMilestone milestone)
    {
      foreach (var p in Personajes)
      {
        if (p.Tipo == PersonajeConfiguration.TipoPersonaje.Episodio && p.DisponibleDespuesDe == milestone)
        {
          return p;
        }
      }
      return null;
    }

    public PersonajeConfiguration getByPeriodGift(Periodo.EnumPeriodId period)
    {
      foreach (var p in Personajes)
      {
        if (p.Tipo == PersonajeConfiguration.TipoPersonaje.RegaloEpoca && p.Epoca == period)
        {
          return p;
        }
      }
      return null;
    }

    public PersonajeConfiguration getFirstMissionGift()
    {
      foreach (var p in Personajes)
      {
        if (p.Tipo == PersonajeConfiguration.TipoPersonaje.RegaloPrimeraMision)
        {
          return p;
        }
      }
      return null;
    }
  }
}

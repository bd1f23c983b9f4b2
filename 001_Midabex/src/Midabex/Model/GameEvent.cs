/*
 * Holds a runtime game event built from its configuration. It has an active flag whose changes
 * raise ActiveValueChanged, and a comparer that orders events by activation time.
 */
using System;
using System.Collections.Generic;
using Midabex.Util;
using UnityEngine;

namespace Midabex.Model
{
	[Serializable]
	public class GameEvent
	{
		public String Name;
		public String Description;
		public Sprite Image;
		public Boolean Active;
		public Single ActivationTime;
		public Single Progress;

		public GameEvent(Configuration.GameEventConfiguration eventConfig)
		{
			this.Name = eventConfig.Name;
			this.Description = eventConfig.Description;
			this.Image = eventConfig.Image;
			// Every event starts inactive whatever its configuration says; Progress keeps its
			// default of 0.
			this.Active = false;
			this.ActivationTime = eventConfig.ActivationTime;
		}
		
		public static readonly IComparer<GameEvent> COMPARER = new GameEventComparer();

		public event EventHandler<PropertyChangedEventArgs<bool>> ActiveValueChanged;

		/// <summary>
		/// Fires ActiveValueChanged only when the value actually changes; setting the same value
		/// raises nothing.
		/// </summary>
		public void SetActive(bool active)
		{
			if (Active == active)
				return;
			bool oldValue = Active;
			Active = active;
			FireOnActiveValueChanged(new PropertyChangedEventArgs<bool>("Active", oldValue, active));
		}

		private void FireOnActiveValueChanged(PropertyChangedEventArgs<bool> args)
		{
			if (ActiveValueChanged != null)
				ActiveValueChanged(this, args);
		}
		
		public virtual void Update(float tick)
		{
		}
		
		private class GameEventComparer : IComparer<GameEvent>
		{
			public GameEventComparer()
			{
			}

			/// <summary>
			/// Orders by ActivationTime ascending: 2.5 against 4.0 gives Math.Sign(-1.5) = -1.
			/// </summary>
			public int Compare(GameEvent x, GameEvent y)
			{
				return Math.Sign(x.ActivationTime - y.ActivationTime);
			}
		}
	}
}

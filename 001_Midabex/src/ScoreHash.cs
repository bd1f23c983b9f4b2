/*
 * Serializable score record holding a campaign, a difficulty, a score and a HashDateTime; it
 * raises a change event whenever a property takes a new value. Unity serializes the private fields
 * through SerializeField, and the events are kept out of serialization, so subscribers are not
 * stored with the data. The DateTime property also passes on changes made inside the assigned
 * HashDateTime as this object's DateTimeChanged.
 */
using System;
using Midabex.Util;

[Serializable]
public class ScoreHash
{

		[UnityEngine.SerializeField]
		private string _campaignName;
		[UnityEngine.SerializeField]
		private EnmDificultad _dificultad;
		[UnityEngine.SerializeField]
		private int _score;
		[UnityEngine.SerializeField]
		private HashDateTime _dateTime;

		/// <summary>
		/// The field: target applies NonSerialized to the compiler-generated delegate field behind
		/// the event.
		/// </summary>
		[field: NonSerialized]
		public event EventHandler<PropertyChangedEventArgs<string>> CampaignNameChanged;

		[field: NonSerialized]
		public event EventHandler<PropertyChangedEventArgs<EnmDificultad>> DificultadChanged;

		[field: NonSerialized]
		public event EventHandler<PropertyChangedEventArgs<int>> ScoreChanged;

		[field: NonSerialized]
		public event EventHandler DateTimeChanged;

		public string CampaignName
		{
				get { return _campaignName; }
				set
				{
						// Assigning the same value raises no event; otherwise listeners receive
						// the property name with the old and new values.
						if (_campaignName == value) return;
						var oldValue = _campaignName;
						_campaignName = value;
						OnCampaignNameChanged(new PropertyChangedEventArgs<string>("CampaignName", oldValue, value));
				}
		}

		public EnmDificultad Dificultad
		{
				get { return _dificultad; }
				set
				{
						if (_dificultad == value) return;
						var oldValue = _dificultad;
						_dificultad = value;
						OnDificultadChanged(new PropertyChangedEventArgs<EnmDificultad>("Dificultad", oldValue, value));
				}
		}

		public int Score
		{
				get { return _score; }
				set
				{
						if (_score == value) return;
						var oldValue = _score;
						_score = value;
						OnScoreChanged(new PropertyChangedEventArgs<int>("Score", oldValue, value));
				}
		}

		public HashDateTime DateTime
		{
				get { return _dateTime; }
				set
				{
						if (_dateTime == value) return;
						// Moving the subscription from the old HashDateTime to the new one means
						// only the current instance passes on its changes; assigning null just
						// detaches.
						if (_dateTime != null)
						{
								_dateTime.DateTimeChanged -= DateTimeOnDateTimeChanged;
						}
						_dateTime = value;
						if (_dateTime != null)
						{
								_dateTime.DateTimeChanged += DateTimeOnDateTimeChanged;
						}
						OnDateTimeChanged();
				}
		}

		private void DateTimeOnDateTimeChanged(object sender, EventArgs eventArgs)
		{
				OnDateTimeChanged();
		}

		protected virtual void OnCampaignNameChanged(PropertyChangedEventArgs<string> e)
		{
				var handler = CampaignNameChanged;
				if (handler != null) handler(this, e);
		}

		protected virtual void OnDificultadChanged(PropertyChangedEventArgs<EnmDificultad> e)
		{
				var handler = DificultadChanged;
				if (handler != null) handler(this, e);
		}

		protected virtual void OnScoreChanged(PropertyChangedEventArgs<int> e)
		{
				var handler = ScoreChanged;
				if (handler != null) handler(this, e);
		}

		protected virtual void OnDateTimeChanged()
		{
				var handler = DateTimeChanged;
				if (handler != null) handler(this, EventArgs.Empty);
		}
}

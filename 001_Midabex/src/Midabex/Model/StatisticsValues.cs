/*
 * Records (time, value) points and keeps the smallest and largest value seen.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Midabex.Model {

	[Serializable]
 	public class StatisticsValues {

		[SerializeField]
		private float Min;
		[SerializeField]
		private float Max;

		private List<Vector2> _points;

		public StatisticsValues() {
		
			// Starting at the opposite extremes makes the first point set both Min and Max.
			Min = float.MaxValue;
			Max = float.MinValue;
			_points = new List<Vector2>();
		}

		public void AddPoint(float time, float y) {
			_points.Add( new Vector2(time, y)  );
			if( y < Min) {
				Min = y;
			}
			if( y > Max) {
				Max = y;
			}
		}
	}
}

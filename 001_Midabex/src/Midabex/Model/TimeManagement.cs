/*
 * Maps simulation seconds onto a calendar span. The constructor works out how many calendar
 * seconds one simulation second covers, IncrementSeconds advances the clock scaled by
 * TimeMultiplier, and GetCurrentDate converts on demand.
 */
using System;
using UnityEngine;

namespace Midabex.Model
{
    [Serializable]
    public class TimeManagement
    {
        private bool mustUpdateTime = true;
        public DateTime StartingDate;
        public DateTime EndingDate;
        public double RealTimeConverter { get; private set; }
        public float DurationInSeconds;
        public float CurrentTimeSeconds;
        private DateTime CurrentDate;
        public float TimeMultiplier;
        public float Delta { get; private set; }
        public float RealDelta { get; private set; }


        public TimeManagement(DateTime startingDate, DateTime endingDate, float duration)
        {
            StartingDate = startingDate;
            EndingDate = endingDate;
            DurationInSeconds = duration;
            CurrentTimeSeconds = 0f;
            // Example: a span of 86400 seconds over a duration of 100 gives 864.
            RealTimeConverter = (EndingDate - StartingDate).TotalSeconds / DurationInSeconds;
            Delta = 0f;
            RealDelta = 0f;
            TimeMultiplier = 1.0f;
        }

        public void IncrementSeconds(float seconds)
        {
            RealDelta = seconds;
            // RealDelta keeps the raw step; with a multiplier of 2, a step of 0.5 advances the
            // clock by 1.
            Delta = seconds*TimeMultiplier;
            CurrentTimeSeconds += (Delta);
            mustUpdateTime = true;
        }

        public DateTime GetCurrentDate()
        {
            // The date is recomputed only after an increment and cached until the next one.
            if (mustUpdateTime)
            {
                CurrentDate = StartingDate + TimeSpan.FromSeconds(RealTimeConverter*CurrentTimeSeconds);
                mustUpdateTime = false;
            }

            return CurrentDate;
        }

        public bool AboveSimulationTime()
        {
            // Inclusive, so reaching the duration exactly counts as the end.
            return CurrentTimeSeconds >= DurationInSeconds;
        }
    }
}

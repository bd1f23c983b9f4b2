/*
 * Keeps a running total of power points gained over a sliding window of the last sampleCount
 * samples, each lasting sampleDuration of simulated time. Update adds increments into the current
 * sample. Once that sample's time runs out, it pushes the sample to the front of the window, drops
 * the oldest if the window is over size, and moves the total by the difference.
 * TotalPowerPointsInPeriodChanged fires only once the window is full and the total actually
 * changes.
 */
using System.Collections.Generic;

namespace Midabex.Model
{
    using System;

    internal class PowerPointsGrowthController
    {
        private readonly float _sampleDuration;
        private readonly int _sampleCount;
        private float _currentSample;
        private readonly LinkedList<float> _activeSamples;
        private float _sampleRemainingTime;
        private float _totalPowerPoints;
        
        public PowerPointsGrowthController(float sampleDuration, int sampleCount)
        {
            _sampleDuration = sampleDuration;
            _sampleRemainingTime = sampleDuration;
            _sampleCount = sampleCount;
            _activeSamples = new LinkedList<float>();
            _totalPowerPoints = 0f;
        }

        public float TotalPowerPoints
        {
            get { return _totalPowerPoints; }
            set
            {
                if (value == _totalPowerPoints)
                {
                    return;
                }
                
                _totalPowerPoints = value;
                if (_activeSamples.Count == _sampleCount)
                {
                    OnTotalPowerPointsInPeriodChanged(_totalPowerPoints);
                }
            }
        }

        public event Action<float> TotalPowerPointsInPeriodChanged;

        public void Update(float tick, float powerPointsIncrement)
        {
            // Increments are kept even on a zero tick; such calls just skip the timer.
            _currentSample += powerPointsIncrement;
            if (tick == 0f) return;

            _sampleRemainingTime = _sampleRemainingTime - tick;
            
            if (_sampleRemainingTime > 0f)
                return;

            float totalChange = _currentSample;

            _activeSamples.AddFirst(_currentSample);
            // The timer restarts at the full duration, so any overshoot past zero is not carried
            // into the next sample.
            _sampleRemainingTime = _sampleDuration;
            _currentSample = 0;

            if (_activeSamples.Count > _sampleCount)
            {
                // With 3 samples, a window of 6, 4, 2 totals 12; a new sample of 5 drops the 2, so
                // the total becomes 15.
                totalChange -= _activeSamples.Last.Value;
                _activeSamples.RemoveLast();
            }

            TotalPowerPoints += totalChange;
        }

        protected virtual void OnTotalPowerPointsInPeriodChanged(float newValue)
        {
            Action<float> handler = TotalPowerPointsInPeriodChanged;
            if (handler != null) handler(newValue);
        }
    }
}

/*
 * Chooses which happenings start as simulated time passes, with an element of chance. Each Update
 * advances the tracker by whole days and launches at most one happening. Priority goes first to an
 * Ingenio happening, then to a war happening aimed at a territory already at war. Failing both,
 * after a minimum gap and subject to chance, it launches a random regular one. Counters of running
 * regular happenings, running war happenings and ongoing wars limit what may start, and
 * GameHappeningEnded and the war callbacks keep those counters in step.
 */
namespace Midabex.Model
{
    using System;
    using System.Collections.Generic;
    using Happenings;

    public class RandomGameHappeningExecutor : GameHappeningExecutor
    {
        private DateTime current;
        private readonly float _minimumTimeBetweenEvents;
        private readonly float _maximumTimeBetweenEvents;
        private readonly int _maxActiveEvents;
        /// <summary>
        /// Counts running regular happenings; Ingenio happenings are not counted.
        /// </summary>
        private int _activeEvents;
        /// <summary>
        /// Counts ongoing wars as reported by the war callbacks; each one enlarges WarReserved.
        /// </summary>
        private int _activeWars;
        private int _warEvents;
        private float _lastEventTime;
        private float _probabilityHappening;

        public RandomGameHappeningExecutor(GameHappeningList sucesos, DateTime initialDate,
            float minimumTimeBetweenEvents, float maximumTimeBetweenEvents, int maxActiveEvents,
            float probabilityHappening)
        {
            tracker = new GameHappeningGraphTracker(sucesos, initialDate);
            current = initialDate;
            _minimumTimeBetweenEvents = minimumTimeBetweenEvents;
            _maximumTimeBetweenEvents = maximumTimeBetweenEvents;
            _probabilityHappening = probabilityHappening;
            // Starting at minus the minimum gap lets the first regular happening start as soon as
            // simulated time passes zero.
            _lastEventTime = -_minimumTimeBetweenEvents;
            _maxActiveEvents = maxActiveEvents;
            _activeEvents = 0;
            _activeWars = 0;
            _warEvents = 0;
        }

        private int WarReserved
        {
            // These are slots held back from regular happenings: one more than the ongoing wars,
            // but never all of them. With 4 slots and 1 war, 2 are reserved, so regular happenings
            // start only while fewer than 2 run.
            get { return Math.Min(_activeWars + 1, _maxActiveEvents - 1); }
        }

        public override void Update(DateTime currentDate, SimulationModel simulation)
        {
            // The cast truncates the day count while current still moves to currentDate, so
            // fractions of a day are not passed to the tracker.
            int days = (int) currentDate.Subtract(current).TotalDays;
            current = currentDate;
            tracker.advance(days);

            var regularList = new List<GameHappeningDescription>();
            var targetBusyList = new List<GameHappeningDescription>();
            var waitingList = new List<GameHappeningDescription>();
            foreach (var happeningDescription in tracker.SelectableHappenings(simulation))
            {
                // The first Ingenio happening starts at once, bypasses every limit and ends this
                // update.
                if (happeningDescription.HappeningType == GameHappeningType.Ingenio)
                {
                    tracker.SelectedForExecution(happeningDescription);
                    FireHappeningHappenedEvent(new HappeningEventArgs(happeningDescription));
                    return;
                }
                if (happeningDescription.IsWar)
                {
                    targetBusyList.Add(happeningDescription);
                }
                else
                {
                    regularList.Add(happeningDescription);
                }
            }

            // Intentar seleccionar guerras
            foreach (var ev in targetBusyList)
            {
                SimulationModel.TerritoryNames territory = ev.LaunchedIn;
                // Wars against a territory not yet at war are marked selected for the rest of this
                // update and released with failure before it returns.
                if (!simulation.InWarWith(territory))
                {
                    tracker.SelectedForExecution(ev);
                    waitingList.Add(ev);
                }
                else
                {
                    // A war launches only if regular and war happenings together leave a free
                    // slot; ongoing wars are not counted here.
                    if (_activeEvents + _warEvents >= _maxActiveEvents)
                    {
                        continue;
                    }
                    // Activar guerra
                    tracker.SelectedForExecution(ev);
                    FireHappeningHappenedEvent(new HappeningEventArgs(ev));
                    _warEvents++;
                    foreach (var busy in waitingList)
                    {
                        tracker.ExecutionEndedWithFailure(busy);
                    }
                    return;
                }
            }
            // Checkpoint que detecte que todos los sucesos de 'waitingList' se nos han quitado
            foreach (var ev in waitingList)
            {
                tracker.ExecutionEndedWithFailure(ev);
            }

            float currentTime = simulation.TimeManagement.CurrentTimeSeconds;
            // The gap must exceed the minimum strictly; wars and Ingenio happenings do not reset
            // _lastEventTime.
            if (currentTime - _lastEventTime <= _minimumTimeBetweenEvents)
            {
                return;
            }

            // Hay sucesos no bloqueados?
            if (regularList.Count == 0) return;

            // Hay espacio para sucesos no guerra?
            if (_activeEvents + WarReserved >= _maxActiveEvents) return;

            // Past the maximum gap a happening is forced; otherwise each update has a
            // _probabilityHappening chance. Random.Range with integer bounds then picks an index
            // from 0 to Count - 1.
            bool probRequired = currentTime - _lastEventTime > _maximumTimeBetweenEvents ||
                                UnityEngine.Random.value < _probabilityHappening;
            if (!probRequired) return;
            int eventIndex = UnityEngine.Random.Range(0, regularList.Count);
            if (eventIndex >= regularList.Count)
            {
                GameMgr.Warning("Accediendo a un happening que no está en la lista (MAX: " + (regularList.Count - 1) +
                                "; VAL: " + eventIndex + ")");
                eventIndex = regularList.Count - 1;
            }
            GameHappeningDescription happening = regularList[eventIndex];
            _activeEvents++;
            tracker.SelectedForExecution(happening);
            FireHappeningHappenedEvent(new HappeningEventArgs(happening));
            _lastEventTime = currentTime;
        }

        public override void GameHappeningEnded(GameHappeningDescription suceso, bool success)
        {
            if (success)
            {
                tracker.ExecutionEndedWithSuccess(suceso);
            }
            else
            {
                tracker.ExecutionEndedWithFailure(suceso);
            }
            // Ingenio happenings were never counted, so only the tracker hears of them.
            if (suceso.HappeningType == GameHappeningType.Ingenio) return;
            if (suceso.IsWar)
            {
                _warEvents--;
            }
            else
            {
                _activeEvents--;
            }
        }

        public override void AddGameHappenings(GameHappeningList sucesos)
        {
            tracker.AddHappenings(sucesos);
        }

        public override void OnWarStarted(object sender, WarEventArgs e)
        {
            _activeWars++;
        }

        public override void OnWarEnded(object sender, WarEventArgs e)
        {
            _activeWars--;
        }
    }
}

/*
 * Deterministic counterpart of the random executor: each Update advances the tracker by whole days
 * and launches at most one happening, with no time gap or chance involved. Happenings are examined
 * in the tracker's order. A war aimed at a territory already at war launches as soon as slots
 * allow and ends the update. Otherwise the first regular happening starts if WarReserved leaves
 * room. Ingenio happenings get no special treatment and count as regular ones.
 */
namespace Midabex.Model
{
    using System;
    using System.Collections.Generic;
    using Happenings;

    public class StrictGameHappeningExecutor : GameHappeningExecutor
    {
        private DateTime current;
        private readonly int _maxActiveEvents;
        private int _activeEvents;
        private int _activeWars;
        private int _warEvents;

        public StrictGameHappeningExecutor(GameHappeningList sucesos, DateTime initialDate,
            int maxActiveEvents)
        {
            tracker = new GameHappeningGraphTracker(sucesos, initialDate);
            current = initialDate;
            _maxActiveEvents = maxActiveEvents;
            _activeEvents = 0;
            _activeWars = 0;
            _warEvents = 0;
        }

        public int WarReserved
        {
            get { return Math.Min(_activeWars + 1, _maxActiveEvents - 1); }
        }

        public override void Update(DateTime currentDate, SimulationModel simulationModel)
        {
            // The cast drops fractions of a day while current still moves forward.
            int days = (int) currentDate.Subtract(current).TotalDays;
            current = currentDate;
            tracker.advance(days);

            var regularList = new List<GameHappeningDescription>();
            var busyList = new List<GameHappeningDescription>();

            foreach (var happeningDescription in tracker.SelectableHappenings(simulationModel))
            {
                // Wars and regular happenings are sorted in one pass, so a war that launches
                // returns before later happenings are even enumerated.
                if (happeningDescription.IsWar)
                {
                    SimulationModel.TerritoryNames territory = happeningDescription.LaunchedIn;
                    if (!simulationModel.InWarWith(territory))
                    {
                        // Wars against a territory not at war are marked selected and released
                        // with failure before this update returns.
                        tracker.SelectedForExecution(happeningDescription);
                        busyList.Add(happeningDescription);
                        continue;
                    }
                    // A war needs a free slot among running regular and war happenings combined;
                    // ongoing wars themselves are not counted.
                    if (_activeEvents + _warEvents >= _maxActiveEvents)
                    {
                        continue;
                    }
                    // Activar guerra
                    tracker.SelectedForExecution(happeningDescription);
                    FireHappeningHappenedEvent(new HappeningEventArgs(happeningDescription));
                    _warEvents++;
                    foreach (var ev in busyList)
                    {
                        tracker.ExecutionEndedWithFailure(ev);
                    }
                    return;
                }

                regularList.Add(happeningDescription);
            }

            // Checkpoint que detecte que todos los sucesos de 'busyList' se nos han quitado
            foreach (var ev in busyList)
            {
                tracker.ExecutionEndedWithFailure(ev);
            }

            // Hay sucesos no bloqueados?
            if (regularList.Count == 0) return;
            // Hay espacio para sucesos no guerra?
            if (_activeEvents + WarReserved >= _maxActiveEvents) return;
            // De entre los que pueden lanzarse seleccionar uno
            GameHappeningDescription happening = regularList[0];
            _activeEvents++;
            tracker.SelectedForExecution(happening);
            FireHappeningHappenedEvent(new HappeningEventArgs(happening));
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

            // Every non-war happening, Ingenio included, was counted in _activeEvents, so each
            // ending frees a regular slot.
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

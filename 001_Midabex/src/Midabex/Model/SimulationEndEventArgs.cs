/*
 * Carries the cause and an optional explanation for SimulationModel's SimulationShouldEnd event;
 * Explanation stays null unless one is passed, as for Time endings.
 */
using System;

namespace Midabex.Model {
    public class SimulationEndEventArgs : EventArgs {
        public enum EndCause {
            Time,
            FailCondition,
            FailReto,
            UserQuit,
        }

        public EndCause Cause;
        public string Explanation;

        public SimulationEndEventArgs(EndCause cause, string explanation = null) {
            Cause = cause;
            Explanation = explanation;
        }
    }
}

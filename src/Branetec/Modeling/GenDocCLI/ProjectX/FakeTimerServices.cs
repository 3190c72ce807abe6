/*
 * Satisfies the Tools API timer interface with no-op members, so timing calls made during a run do
 * nothing.
 */
namespace Branetec.Modeling.GenDocCLI.ProjectX {
    using Borland.Studio.ToolsAPI;
    class FakeTimerServices : IOTATimerServices {
        #region IOTATimerServices Members

        void IOTATimerServices.MarkElapsedTime(string description) {
        }

        /// <summary>
        /// Every timer gets the same ID, and StopTimer ignores it.
        /// </summary>
        int IOTATimerServices.StartTimer(string description, string category) {
            return 4;
        }

        void IOTATimerServices.StopTimer(int timerID) {
        }

        #endregion
    }
}

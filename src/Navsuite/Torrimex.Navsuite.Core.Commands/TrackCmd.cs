using Torrimex.Navsuite.CommandQueue;
using Torrimex.Navsuite.SetupProperties;

namespace Torrimex.Navsuite.Core.Commands
{
    /// <summary>
    /// What a TrackCmd does to the recording of the vessel's track.
    /// </summary>
    public enum TrackAction
    {
        StartTracking,
        StopTracking
    }

    /// <summary>
    /// Data cache server command: starts or stops recording the vessel's track. The recording state is
    /// kept in the record-vessel-tracks setting, whose change is published.
    /// </summary>
    public class TrackCmd : ICommand
    {
        private readonly TrackAction _action;

        /// <param name="action">Start or stop.</param>
        public TrackCmd(TrackAction action)
        {
            _action = action;
        }

        public void Execute()
        {
            GlobalProperties.Instance.TracksRecordVesselTracks = _action == TrackAction.StartTracking;
        }
    }
}

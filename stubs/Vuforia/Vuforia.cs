// Stand-in for Vuforia's trackables. Registering tells the new handler the current status at once
// (from UNKNOWN: the launch report); the host, playing the AR camera, reports a new status with
// SetStatus, and every registered handler hears the old and the new one.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

		public string mTrackableName = string.Empty;
		readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

		public string TrackableName { get { return mTrackableName; } }
		public Status CurrentStatus { get; private set; } = Status.NOT_FOUND;

		public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
		{
			handlers.Add(handler);
			handler.OnTrackableStateChanged(Status.UNKNOWN, CurrentStatus);
		}

		public void SetStatus(Status newStatus)
		{
			Status previous = CurrentStatus;
			CurrentStatus = newStatus;
			foreach (ITrackableEventHandler h in handlers.ToArray()) h.OnTrackableStateChanged(previous, newStatus);
		}
	}
}

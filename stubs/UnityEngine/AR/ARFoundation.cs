// Stand-in for AR Foundation's face tracking (the package is not on this machine, and there is no AR device behind it).
using System;
using UnityEngine.XR.ARSubsystems;

namespace UnityEngine.XR.ARSubsystems
{
    public enum TrackingState { None, Limited, Tracking }

    public class XRFaceSubsystemDescriptor
    {
        public bool supportsEyeTracking { get; internal set; }
    }

    public class XRFaceSubsystem
    {
        public XRFaceSubsystemDescriptor SubsystemDescriptor { get; } = new XRFaceSubsystemDescriptor();

        // The player's: a face tracking device, with or without eye tracking.
        public XRFaceSubsystem(bool supportsEyeTracking)
        {
            SubsystemDescriptor.supportsEyeTracking = supportsEyeTracking;
        }
    }
}

namespace UnityEngine.XR.ARFoundation
{
    public enum ARSessionState { None, Unsupported, CheckingAvailability, NeedsInstall, Installing, Ready, SessionInitializing, SessionTracking }

    /// <summary>
    /// state can be set by any code here; in AR Foundation its setter is private to the session.
    /// </summary>
    public class ARSession : MonoBehaviour
    {
        // set: the player's (no device: None)
        public static ARSessionState state { get; set; }
    }

    public class ARFaceManager : MonoBehaviour
    {
        // null: no device; set: the player's
        public XRFaceSubsystem subsystem { get; set; }
    }

    public struct ARFaceUpdatedEventArgs
    {
        public ARFace face { get; }

        public ARFaceUpdatedEventArgs(ARFace face)
        {
            this.face = face;
        }
    }

    public class ARFace : MonoBehaviour
    {
        public event Action<ARFaceUpdatedEventArgs> updated;

        public Transform leftEye { get; private set; }
        public Transform rightEye { get; private set; }
        public Transform fixationPoint { get; private set; }
        public TrackingState trackingState { get; private set; }

        // The player's: the device reports the face (eyes and fixation point may be null); raises updated.
        public void Track(TrackingState state, Transform leftEye, Transform rightEye, Transform fixationPoint)
        {
            trackingState = state;
            this.leftEye = leftEye;
            this.rightEye = rightEye;
            this.fixationPoint = fixationPoint;
            try { updated?.Invoke(new ARFaceUpdatedEventArgs(this)); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}

/*
 * Switches the camera between a simple orbit mode and an advanced free mode. Simple mode orbits
 * around the parent and disables edge panning. Advanced mode enables MoveCamera. The starting mode
 * comes from the settings.
 */
using Data;
using Serilog;
using UnityEngine;
using Util;

namespace VoxelEditor.Util
{
    public class ToggleCameraMode : MonoBehaviour
    {
        private RotateGameObject rotation;
        private MoveCamera movement;
        private bool simpleMode;

        private Vector3 startPos;
        private Quaternion startRot;

        private void Awake()
        {
            simpleMode = Configuration.Instance.Settings.CameraSimpleMode;
            // The starting local pose is saved so that entering simple mode can restore it.
            startPos = transform.localPosition;
            startRot = transform.localRotation;
            rotation = GetComponent<RotateGameObject>();
            movement = GetComponent<MoveCamera>();
            rotation.rotatateAroundParent = simpleMode;
            rotation.useOrbitRotation = simpleMode;
            movement.enabled = !simpleMode;
        }


        public void Toggle()
        {
            simpleMode = !simpleMode;
            movement.enabled = !simpleMode;
            rotation.rotatateAroundParent = simpleMode;
            rotation.useOrbitRotation = simpleMode;

            if (simpleMode)
            {
                transform.localPosition = startPos;
                transform.localRotation = startRot;

                // Resetting the parent rotation as well returns the orbit to its initial view.
                transform.parent.rotation = Quaternion.identity;
            }

            Log.Information("Camera mode changed to {mode}", simpleMode ? "Simple" : "Advanced");
        }
    }
}

/*
 * Puts a copy of a prefab on each eye of one tracked AR face and shows the copies only while that
 * face is tracked and the session is past Ready. On enable it finds the scene's face manager and
 * subscribes to this face's update event only if the face subsystem reports eye tracking support,
 * logging the result and writing it to a text label. Each update creates each eye object once,
 * under the face's eye transforms, and then toggles both together.
 */
using UnityEngine;
using UnityEngine.XR.ARFoundation;
using UnityEngine.XR.ARSubsystems;
using TalreVan;
using TMPro;

public class EyeSpawner : MonoBehaviour
{
    public GameObject eyePrefab;
    public TMP_Text debugText;

    private ARFace face;
    private GameObject leftEye;
    private GameObject rightEye;
    private XRFaceSubsystem subsystem;
    ARFaceManager faceManager;

    private void Awake()
    {
        face = GetComponent<ARFace>();
    }

    private void OnEnable()
    {
        faceManager = GameObject.FindObjectOfType<ARFaceManager>();
        if (faceManager != null && faceManager.subsystem != null && faceManager.subsystem.SubsystemDescriptor.supportsEyeTracking)
        {
            face.updated += OnFaceUpdated;
            Debug.Log("Eye Tracking supported");
            debugText.text = "Eye Tracking supported";
        }
        else
        {
            Debug.Log("Eye Tracking not supported");
            debugText.text = "Eye Tracking not supported";
        }
    }

    private void OnDisable()
    {
        // Removing a handler that was never added does nothing, so this is harmless when eye
        // tracking was unsupported.
        face.updated -= OnFaceUpdated;
    }

    private void OnFaceUpdated(ARFaceUpdatedEventArgs e)
    {
        if (face.leftEye != null && leftEye == null)
        {
            leftEye = Instantiate(eyePrefab, face.leftEye);
            leftEye.SetActive(false);
        }

        if (face.rightEye != null && rightEye == null)
        {
            rightEye = Instantiate(eyePrefab, face.rightEye);
            rightEye.SetActive(false);
        }

        var showEyes = face.trackingState == TrackingState.Tracking && ARSession.state > ARSessionState.Ready;
        if (leftEye && rightEye)
        {
            leftEye.SetActive(showEyes);
            rightEye.SetActive(showEyes);
        }       

        if (face.fixationPoint != null)
        {
            var tobiiPoint = Camera.main.WorldToScreenPoint(face.fixationPoint.position);
        }
    }
}

/*
 * Logs which input provider is active at start, then logs every focus change that InputController
 * reports, with its old and new values.
 */
using UnityEngine;

namespace VoxelEditor.JALLELIXDebug
{
    public class InputControllerDebug : MonoBehaviour
    {
        void Start()
        {
            Debug.Log("ActiveInputProvider: " + TalreVan.InputController.Instance.ActiveInputProvider);
            TalreVan.InputController.Instance.OnFocusChanged += (from, to) => { Debug.Log($"Focus changed from {from} to {to}"); };
        }
    }
}

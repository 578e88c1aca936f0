using UnityEngine;

namespace VoxelEditor.JALLELIXDebug
{
    public class InputControllerDebug : MonoBehaviour
    {
        void Start()
        {
            Debug.Log("ActiveInputProvider: " + TalreVan.InputController.Instance.ActiveInputProvider);
            TalreVan.InputController.Instance.OnFocusChanged += (o, o1) => { Debug.Log($"Focus changed from {o} to {o1}"); };
        }
    }
}

/*
 * Shows the net voxel count, added minus removed voxels from the shared Configuration, rewriting
 * the label every frame.
 */
using TMPro;
using UnityEngine;

namespace UI.EditorUI
{
    public class SetTextToCubesAdded : MonoBehaviour
    {
        private TMP_Text label;

        private void Awake()
        {
            label = GetComponent<TMP_Text>();
        }

        private void Update()
        {
            label.text = "Voxel Count: " + (Data.Configuration.Instance.AddedVoxel -
                                           Data.Configuration.Instance.RemovedVoxel);
        }
    }
}

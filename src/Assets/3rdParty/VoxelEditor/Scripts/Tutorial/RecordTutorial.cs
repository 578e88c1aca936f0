/*
 * Records a tutorial while the editor is used. Clicks on buttons with one of the chosen tags, and
 * voxel clicks passed to RecordVoxelClick, are appended as tasks in order. StopRecord wraps them
 * in one CompositeTask and writes it as indented JSON with full type names to TutorialTest.json
 * under the data path.
 */
using System.Collections.Generic;
using System.IO;
using Data;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using VoxelEditor.Util;

namespace VoxelEditor.Tutorial
{
    public class RecordTutorial : MonoBehaviour
    {
        [SerializeField] private LayerMask voxelModelMask;
        [SerializeField] private string[] tagsOfButtonToRecord;

        private Configuration config;

        private List<TutorialTask> tasks;

        private Camera mainCamera;

        private void Awake()
        {
            mainCamera = Camera.main;
            tasks = new List<TutorialTask>();
            config = Configuration.Instance;
        }

        private void Start()
        {
            var buttons = FindObjectsOfType<Button>();
            for (int i = 0; i < buttons.Length; i++)
            {
                var btn = buttons[i];

                foreach (string tag in tagsOfButtonToRecord)
                {
                    if (btn.CompareTag(tag))
                    {
                        // btn is declared inside the loop, so each listener captures its own
                        // button.
                        btn.onClick.AddListener(() => { RecordButtonClick(btn.gameObject); });
                        break;
                    }
                }
            }
        }

        public void RecordVoxelClick(Vector2 pointerPosition)
        {
            if (Physics.Raycast(mainCamera.ScreenPointToRay(pointerPosition), out var hit, 200,
                voxelModelMask))
            {
                var voxelCoords = VoxelUtil.UnityPositionToVoxelPosition(hit.transform.position);

                // The current tool type names the task, and the hit normal fixes which face must
                // be clicked.
                tasks.Add(new ClickVoxelFaceTask(config.EditorConfig.ToolType.ToString(), "", voxelCoords,
                    hit.normal));
            }
        }

        private void RecordButtonClick(GameObject go)
        {
            tasks.Add(new ClickButtonTask("Click Button", "", go.transform.parent.name));
        }

        [ContextMenu("StopRecord")]
        public void StopRecord()
        {
            var p = new CompositeTask("Tutorial", "", tasks);

            var str = JsonConvert.SerializeObject(p, Formatting.Indented, new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.All
            });
            File.WriteAllText(Application.dataPath + "/TutorialTest.json", str);
        }
    }
}

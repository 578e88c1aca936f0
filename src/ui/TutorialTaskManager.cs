/*
 * Runs one tutorial task tree. It prefers the tutorial already selected in the project
 * configuration and otherwise deserializes the tree from a JSON asset. Start locks all listed UI
 * elements, shows progress text with a percentage, logs completion and then starts the task.
 */
using System.Globalization;
using UI;
using UnityEngine;
using UnityEngine.Serialization;
using VoxelEditor.Tutorial;
using Debug = UnityEngine.Debug;
using Newtonsoft.Json;
using TMPro;

public class TutorialTaskManager : MonoBehaviour
{
    public TextAsset tasks;
    public TMP_Text  currentTaskField;

    [FormerlySerializedAs("lockButtons")]
    [FormerlySerializedAs("disableButtons")]
    public LockElements lockElements;

    private CompositeTask task;
    private string        taskText;
    
    private void Awake()
    {
        // TypeNameHandling.All makes Json.NET read type names from the JSON, so concrete subtask
        // types are restored under the CompositeTask root.
        task = Data.Configuration.Instance.ProjectConfig.selectedTutorial ?? JsonConvert.DeserializeObject<CompositeTask>(tasks.text, new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All
        });
    }

    private void Start()
    {
        // Elements are locked before the task starts, so the task itself decides which ones to
        // unlock.
        lockElements.LockAll();
        task.OnCompleted += () => Debug.Log("Completed: " + task.Name);
        task.OnProgress += (f, s) =>
        {
            // P1 with the invariant culture formats 0.5 as "50.0 %", so the field reads the task
            // text followed by that value in parentheses.
            currentTaskField.text = s + "(" + f.ToString("P1", CultureInfo.InvariantCulture) + ")";
        };
        task.StartTask();
    }
}

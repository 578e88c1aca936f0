/*
 * Shows the editor's current cube shape diameter in the attached text, rereading the shared
 * EditorConfig every frame so changes made elsewhere appear at once.
 */
using TMPro;
using UnityEngine;

namespace UI.EditorUI
{
    public class SetTextToCubeDiameter : MonoBehaviour
    {
        private TMP_Text text;
        private Data.EditorConfig config;

        private void Start()
        {
            text = GetComponent<TMP_Text>();
            config = Data.Configuration.Instance.EditorConfig;
        }

        private void Update()
        {
            text.text = config.cubeShapeDiameter.ToString();
        }
    }
}

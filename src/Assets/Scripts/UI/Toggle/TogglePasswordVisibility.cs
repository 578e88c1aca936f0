/*
 * Switches the TMP_InputField on the same object between the Standard and Password content types,
 * so its text is shown or masked. ForceLabelUpdate refreshes the shown text right after each
 * change, and since visible starts false, the first Toggle switches to Standard.
 */
using TMPro;
using UnityEngine;

namespace UI.Toggle
{
    public class TogglePasswordVisibility : MonoBehaviour
    {
        private bool visible;
        private TMP_InputField input;

        private void Awake()
        {
            input = GetComponent<TMP_InputField>();
        }

        public void Toggle()
        {
            visible = !visible;
            if (visible)
            {
                input.contentType = TMP_InputField.ContentType.Standard;

                input.ForceLabelUpdate();
            }
            else
            {
                input.contentType = TMP_InputField.ContentType.Password;

                input.ForceLabelUpdate();
            }
        }
    }
}

/*
 * Pulses the button image's brightness and alpha while the component exists, and puts the original
 * colour back when it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Effects
{
    public class HighlightButton : MonoBehaviour
    {
        private Button btn;

        private Color startColor;
        private Color highlight;

        private Image btnImage;

        private void Start()
        {
            btn = gameObject.GetComponent<Button>();
            btnImage = btn.GetComponent<Image>();
            startColor = btnImage.color;
            highlight = startColor;
        }

        private void Update()
        {
            Color.RGBToHSV(startColor, out float h, out float s, out float v);
            // Brightness is floored at 0.75. For a base value of 1 it swings between 0.75 and 1;
            // for base values below 0.75 it stays at 0.75.
            v = Mathf.Max(v * Mathf.Sin(Time.time), 0.75f);
            highlight  = Color.HSVToRGB(h, s, v);
            
            // Alpha runs from 0.5 to 1 at twice the speed of the brightness wave.
            highlight.a = (Mathf.Sin(Time.time * 2f) + 3f) / 4f;

            btnImage.color = highlight;
        }

        private void OnDestroy()
        {
            btnImage.color = startColor;
        }
    }
}

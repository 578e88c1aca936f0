using System;
using System.Globalization;
using TMPro;
using UnityEngine;

namespace UI.Toggle
{
    public class ToggleText : MonoBehaviour
    {
        [SerializeField] private string alternativeText;

        private string firstText;
        private bool showAlternativeText;
        private TMP_Text text;

        private void Awake()
        {
            text = GetComponent<TMP_Text>();
            firstText = text.text;
            firstText = ToUnicode(firstText);
            alternativeText = ToUnicode(alternativeText);
        }

        public void Toggle()
        {
            // The first call switches to alternativeText.
            showAlternativeText = !showAlternativeText;
            text.text = showAlternativeText ? alternativeText : firstText;
        }

        public String ToUnicode(string s)
        {
            return Char.ConvertFromUtf32(Int32.Parse(s.Replace("\\u", ""), NumberStyles.HexNumber));
        }
    }
}

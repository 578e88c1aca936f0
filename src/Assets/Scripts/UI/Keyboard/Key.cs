/*
 * Turns an on-screen key button into a character for a VirtualKeyboard. Awake caches the Button
 * and the label text, and Start hooks the click. Each click takes the first character of the label
 * and filters it by the content type of the keyboard's input field. Accepted characters go to
 * keyboard.AddKey.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Keyboard
{
    public class Key : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned before the first click, because both AddKey and IsValidKey read it.
        /// </summary>
        public VirtualKeyboard keyboard;
        public bool isStatic;

        private Button btn;
        private TMP_Text key;

        private void Awake()
        {
            btn = GetComponent<Button>();
            key = GetComponentInChildren<TMP_Text>();
        }

        private void Start()
        {
            btn.onClick.AddListener(AddKey);
        }

        private void AddKey()
        {
            // Only the first character of the label is sent, so a label such as "ab" sends 'a'.
            var character = key.text.ToCharArray()[0];
            if (!IsValidKey(character)) return;

            keyboard.AddKey(character);
        }

        /// <summary>
        /// Decides by the target field's content type. DecimalNumber accepts '7' and '.' but
        /// rejects 'a', while Standard and Password accept any character. Autocorrected, Name,
        /// EmailAddress and Custom throw NotSupportedException instead of returning.
        /// </summary>
        private bool IsValidKey(char c)
        {
            switch (keyboard.inputField.contentType)
            {
                case TMP_InputField.ContentType.Standard:
                    return true;
                case TMP_InputField.ContentType.Autocorrected:
                    throw new NotSupportedException("InputField ContentType not Supported");
                case TMP_InputField.ContentType.IntegerNumber:
                    return char.IsDigit(c);
                case TMP_InputField.ContentType.DecimalNumber:
                    return char.IsDigit(c) || c == '.';
                case TMP_InputField.ContentType.Alphanumeric:
                    return char.IsLetterOrDigit(c);
                case TMP_InputField.ContentType.Name:
                    throw new NotSupportedException("InputField ContentType not Supported");
                case TMP_InputField.ContentType.EmailAddress:
                    throw new NotSupportedException("InputField ContentType not Supported");
                case TMP_InputField.ContentType.Password:
                    return true;
                case TMP_InputField.ContentType.Pin:
                    return char.IsDigit(c);
                case TMP_InputField.ContentType.Custom:
                    throw new NotSupportedException("InputField ContentType not Supported");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}

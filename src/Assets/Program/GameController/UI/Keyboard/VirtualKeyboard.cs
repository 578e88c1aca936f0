/*
 * An on-screen keyboard that types into a TMP_InputField. After each click from the active input
 * provider, it waits one frame and adopts whichever input field the EventSystem has selected. It
 * keeps its own caret index, writes that index back to the field after each edit, and forces the
 * field's caret to show through reflection on private TMP_InputField members. Letter keys are
 * labelled from a localised string for the current page. One shift press capitalises the next
 * letter, a second press within capsLockTime locks caps, and a further press turns caps off.
 * Newlines added through the keyboard are counted against lineLimit.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using TalreVan;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Util;

namespace UI.Keyboard
{
    public class VirtualKeyboard : MonoBehaviour
    {
        [SerializeField] private Transform dynamicKeysParent;
        [SerializeField] private TMP_InputField inputFieldSelectedOnEnable;
        [SerializeField] private Button caps;
        [SerializeField] private TMP_Text switchBtnText;
        [SerializeField] private string[] keyboardSwitchTexts;
        [SerializeField] private int keyboardCount = 2;
        [SerializeField] private int lineLimit = 2;
        [SerializeField] private float capsLockTime = 5f;

        [HideInInspector] public TMP_InputField inputField;
        private bool upper;
        private bool capsLock;
        private int keyboardIndex;
        private EventSystem eventSystem;
        private IInputProvider inputProvider;
        private int internalCaretPosition;
        private int lines;
        private float capsLockTimer;
        private Key[] dynamicKeys;

        #region Unity Functions
        private void Start()
        {
            inputField = inputFieldSelectedOnEnable;
            eventSystem = EventSystem.current;
            inputProvider = InputController.Instance.ActiveInputProvider;
            inputProvider.OnClick += OnClick;

            // When the input device changes, the OnClick subscription moves from the old provider
            // to the new one, so clicks keep arriving.
            InputController.Instance.OnProviderChanged += () =>
            {
                inputProvider.OnClick -= OnClick;
                inputProvider = InputController.Instance.ActiveInputProvider;
                inputProvider.OnClick += OnClick;
            };

            CreateKeys();
        }

        private void OnEnable()
        {
            // Re-selects the configured field on every enable and starts HandleClick, which adopts
            // the selected field one frame later.
            eventSystem = EventSystem.current;
            if (inputFieldSelectedOnEnable != null &&
                eventSystem.currentSelectedGameObject != inputFieldSelectedOnEnable.gameObject)
            {
                eventSystem.SetSelectedGameObject(inputFieldSelectedOnEnable.gameObject);
            }

            SetCaretVisible();

            StartCoroutine(HandleClick());
        }

        private void OnClick(Vector2 pos)
        {
            if (gameObject.activeInHierarchy)
                StartCoroutine(HandleClick());
        }

        /// <summary>
        /// If the newly selected object has a TMP_InputField, a different field hides the old
        /// target's caret and becomes the new target. Its caret moves to the end of the text and
        /// the internal caret follows. Clicks on objects without an input field keep the current
        /// target.
        /// </summary>
        private IEnumerator HandleClick()
        {
            // wait one frame for the current selected to change
            yield return null;

            GameObject selected = eventSystem.currentSelectedGameObject;

            if (selected != null && selected.TryGetComponent(out TMP_InputField field))
            {
                if (field != inputField)
                {
                    SetCaretVisible(false);
                }

                if (field != null)
                {
                    inputField = field;
                    field.MoveTextEnd(false);
                    internalCaretPosition = field.caretPosition;

                    SetCaretVisible();
                }
            }
        }

        /// <summary>
        /// Disable and Enable toggle the children rather than this object, so this component keeps
        /// running Update and receiving clicks.
        /// </summary>
        private void Disable()
        {
            inputField = null;
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
        }

        private void Enable()
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(true);
            }
        }

        private void Update()
        {
            // Outside caps lock, the caps key turns white again once the double-press window has
            // passed. The upper flag is left as it is.
            capsLockTimer -= Time.deltaTime;
            if (!capsLock && capsLockTimer < 0)
            {
                capsLock = false;
                caps.image.color = Color.white;
            }

            // grab events to catch pasting
            Event ev = new Event();
            while (Event.PopEvent(ev))
            {
                if (ev.isKey && ev.type == EventType.KeyDown && inputField != null)
                {
                    internalCaretPosition = inputField.caretPosition;
                }
            }
        }
        #endregion

        private void CreateKeys()
        {
            // Only keys not marked static receive letters. Key i shows character i of the
            // localised string for the current page and language; surplus keys are blanked and
            // made non-interactable. Example: a 26-character string on 30 keys disables the last
            // 4.
            dynamicKeys = dynamicKeysParent.GetComponentsInChildren<Key>();
            dynamicKeys = dynamicKeys.Where(key => !key.isStatic).ToArray();
            var text = Util.I18N.Instance.GetString("keyboard_screen_" + keyboardIndex,
                Data.Configuration.Instance.Settings.Language.ToString());
            for (int i = 0; i < dynamicKeys.Length; i++)
            {
                if (i < text.Length)
                {
                    dynamicKeys[i].GetComponentInChildren<TMP_Text>().text =
                        upper ? text[i].ToString().ToUpper() : text[i].ToString().ToLower();
                    dynamicKeys[i].keyboard = this;
                    dynamicKeys[i].gameObject.GetComponent<Button>().interactable = true;
                }
                else
                {
                    dynamicKeys[i].gameObject.GetComponent<Button>().interactable = false;
                    dynamicKeys[i].GetComponentInChildren<TMP_Text>().text = "";
                }
            }
        }

        private void SetCaretVisible(bool b = true)
        {
            if (inputField != null)
            {
                // Sets the private m_AllowInput field to b, then invokes the private
                // SetCaretActive method. If the field is not found, only the invoke runs, and
                // InvokeMember throws if the method is not found.
                FieldInfo allowInputField = inputField.GetType().GetField("m_AllowInput",
                    BindingFlags.NonPublic | BindingFlags.Instance);
                if (allowInputField != null)
                {
                    allowInputField.SetValue(inputField, b);
                }

                inputField.GetType().InvokeMember("SetCaretActive",
                    BindingFlags.NonPublic | BindingFlags.InvokeMethod |
                    BindingFlags.Instance, null, inputField, null);
            }
        }

        public void SwitchKeyboard()
        {
            // Pages cycle modulo keyboardCount; with 2 pages the index goes 0, 1, 0. The button
            // label wraps separately over the length of keyboardSwitchTexts.
            keyboardIndex++;
            keyboardIndex %= keyboardCount;
            switchBtnText.text = keyboardSwitchTexts[keyboardIndex % keyboardSwitchTexts.Length];

            CreateKeys();
        }

        public void ToggleCapsLock()
        {
            if (!upper)
            {
                upper = true;
                capsLockTimer = capsLockTime;
            }
            else if (upper && !capsLock && capsLockTimer > 0)
            {
                capsLock = true;
                caps.image.color = Color.magenta;
            }
            else
            {
                upper = false;
                capsLock = false;
                caps.image.color = Color.white;
            }

            // Existing labels are re-cased in place rather than rebuilt from the localised string.
            foreach (var key in dynamicKeys)
            {
                var text = key.GetComponentInChildren<TMP_Text>();
                text.text = upper ? text.text.ToUpper() : text.text.ToLower();
            }
        }

        public void AddLineEnd()
        {
            // Only newlines inserted or removed through these methods are counted, and at most
            // lineLimit - 1 are allowed. Example: lineLimit 2 permits one newline, giving two
            // lines.
            if (inputField == null || lines >= lineLimit - 1)
                return;

            // Inserts at the field's caret but then sets the caret from the internal index plus
            // one, so the two must agree before the call.
            inputField.text = inputField.text.Insert(inputField.caretPosition, "\n");
            internalCaretPosition++;
            lines++;

            inputField.caretPosition = internalCaretPosition;

            SetCaretVisible();
        }

        public void RemoveChar()
        {
            // Deletes the character before the internal caret. Removing a newline lowers the line
            // count, so another newline can be added.
            if (inputField == null || string.IsNullOrEmpty(inputField.text) || internalCaretPosition < 1)
                return;

            if (inputField.text[internalCaretPosition - 1] == '\n')
            {
                lines--;
            }

            inputField.text = inputField.text.Remove(internalCaretPosition - 1, 1);
            inputField.caretPosition = internalCaretPosition = Mathf.Max(internalCaretPosition - 1, 0);

            SetCaretVisible();
        }

        public void AddKey(char c)
        {
            if (inputField == null)
                return;

            int index = inputField.caretPosition;
            string s = inputField.text.Insert(index, c.ToString());
            inputField.text = s;

            internalCaretPosition++;
            inputField.caretPosition = internalCaretPosition;

            SetCaretVisible();

            // A one-shot shift goes back to lowercase after a single character, while caps lock
            // keeps uppercase.
            if (upper && !capsLock)
            {
                // set all keys to lowercase
                foreach (var key in dynamicKeys)
                {
                    var text = key.GetComponentInChildren<TMP_Text>();
                    text.text = text.text.ToLower();
                }

                upper = false;
            }
        }

        public void MoveCaret(int value)
        {
            if (inputField == null)
                return;

            // Moves the internal caret and clamps it to the text. Example: -3 from position 1
            // stops at 0.
            internalCaretPosition += value;
            internalCaretPosition = Mathf.Clamp(internalCaretPosition, 0, inputField.text.Length);
            inputField.caretPosition = internalCaretPosition;
        }
    }
}

using System;
using UI.Toggle;
using UnityEngine;

namespace UI {
    /// <summary>
    /// Stores the highlighted value of all children of this object.
    /// </summary>
    public abstract class OptionsGroup : MonoBehaviour {
        /// <summary>
        /// Children are found once and cached. Their hierarchy order must match the order of the
        /// options array.
        /// </summary>
        private SettingsButtonHighlight[] buttons;
        
        /// <summary>
        /// Gets the highlighted child index.
        /// </summary>
        /// <returns>Returns the index of the current active highlighted child_</returns>
        /// <exception cref="ArgumentException">Thrown when no child is highlighted.</exception>
        protected int GetHighlightedOption() {
            // Fetched on first use because either accessor may be called before this component has
            // run its own setup.
            if (buttons == null) {
                buttons = GetComponentsInChildren<SettingsButtonHighlight>();
            }
            
            for (int i = 0; i < buttons.Length; i++) {
                if (buttons[i].IsActive) {
                    return i;
                }
            }

            // Reading the value throws when no child is highlighted.
            throw new ArgumentException("No Child Selected");
        }

        /// <summary>
        /// Highlights the given option.
        /// </summary>
        /// <param name="value">The value to compare with the given options.</param>
        /// <param name="options">The options to search.</param>
        /// <typeparam name="T">Any <see cref="IComparable{T}"/> implementing type.</typeparam>
        protected void HighlightOption<T>(T value, T[] options) where T : IComparable<T> {
            if (buttons == null) {
                buttons = GetComponentsInChildren<SettingsButtonHighlight>();
            }
            
            // With duplicate options the first match wins. A value matching no option leaves the
            // highlight unchanged.
            for (int index = 0; index < options.Length; index++) {
                if (value.CompareTo(options[index]) == 0) {
                    buttons[index].IsActive = true;
                    return;
                }
            }
        }
    }
}

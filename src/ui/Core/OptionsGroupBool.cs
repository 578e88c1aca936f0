using UnityEngine;

namespace UI {
    public class OptionsGroupBool : OptionsGroup {
        /// <summary>
        /// Entry i is the value of the i-th highlighted child.
        /// </summary>
        [SerializeField] private bool[] options;
        
        /// <summary>
        /// Gets or sets the value depending on the passed <see cref="bool"/>[] options and the highlighted childIndex.
        /// </summary>
        public bool Value {
            get => options[GetHighlightedOption()];
            set => HighlightOption(value, options);
        }
    }
}

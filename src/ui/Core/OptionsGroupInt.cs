using UnityEngine;

namespace UI {
    public class OptionsGroupInt : OptionsGroup {
        /// <summary>
        /// Entry i is the value of the i-th highlighted child.
        /// </summary>
        [SerializeField] private int[] options;
        
        /// <summary>
        /// Gets or sets the value depending on the passed <see cref="int"/>[] options and the highlighted childIndex.
        /// </summary>
        public int Value {
            get => options[GetHighlightedOption()];
            set => HighlightOption(value, options);
        }
    }
}

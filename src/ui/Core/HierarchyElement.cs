/*
 * Plain data holder, not a component, keeping child elements, a height, a name and a label.
 */
using System.Collections.Generic;
using TMPro;

namespace UI {
    public class HierarchyElement {
        private List<HierarchyElement> children;
        private float height;
        private string name;
        private TMP_Text label;
    }
}

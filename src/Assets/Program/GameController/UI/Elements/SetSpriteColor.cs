/*
 * Copies a material's colour onto the sibling Image. This happens when the field is edited in the
 * Inspector, through OnValidate, and when the Material property is set at runtime. The Image is
 * looked up again on each call rather than kept between calls.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Elements
{
    public class SetSpriteColor : MonoBehaviour
    {
        [SerializeField] private Material material;

        private Image img;

        private void OnValidate()
        {
            img = GetComponent<Image>();
            img.color = material.color;
        }

        public Material Material
        {
            get => material;
            set
            {
                material = value;
                img = GetComponent<Image>();
                img.color = material.color;
            }
        }
    }
}

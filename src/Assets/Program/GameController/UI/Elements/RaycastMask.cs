/*
 * Lets an Image accept pointer raycasts only where its sprite's pixel has alpha above zero. The
 * screen point is converted to a position measured from the rect's bottom-left corner. That
 * position is mapped to a texel in the sprite's texture region, with nine-slice handling for
 * sliced images, and the texel's alpha decides the hit. If the texture cannot be read, the
 * component logs an error, destroys itself and reports a miss.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Elements
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(Image))]
    public class RaycastMask : MonoBehaviour, ICanvasRaycastFilter
    {
        private Image image;
        private Sprite sprite;

        private void Start()
        {
            image = GetComponent<Image>();
        }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            sprite = image.sprite;

            var rectTransform = (RectTransform)transform;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, sp, eventCamera, out var localPoint);

            // Adding pivot times size moves the origin from the pivot to the bottom-left corner.
            // Example: a centred 200×100 rect maps local (0,0) to (100,50).
            var p = new Vector2(
                localPoint.x + rectTransform.pivot.x * rectTransform.rect.width,
                localPoint.y + rectTransform.pivot.y * rectTransform.rect.height);

            var spriteRect = sprite.textureRect;
            var rr = rectTransform.rect;

            var texturePositionX = 0;
            var texturePositionY = 0;

            switch (image.type)
            {
                case Image.Type.Sliced:
                    {
                        // Sliced images map border points one rect unit to one texel. Points in
                        // the left or bottom border are measured from the sprite's near edge,
                        // points in the right or top border count back from its far edge, and
                        // points in the centre are stretched proportionally between the borders.
                        var border = sprite.border;
                        if (p.x < border.x)
                        {
                            texturePositionX = Mathf.FloorToInt(spriteRect.x + p.x);
                        }
                        else if (p.x > rr.width - border.z)
                        {
                            texturePositionX = Mathf.FloorToInt(spriteRect.x + spriteRect.width - (rr.width - p.x));
                        }
                        else
                        {
                            // Example: rect width 200, left and right borders 10, sprite region
                            // width 40 at x 0. A p.x of 105 gives 10 + (95/180)×20 ≈ 20.6, floored
                            // to texel 20.
                            texturePositionX = Mathf.FloorToInt(spriteRect.x + border.x +
                                                                ((p.x - border.x) / (rr.width - border.x - border.z)) *
                                                                (spriteRect.width - border.x - border.z));
                        }

                        if (p.y < border.y)
                        {
                            texturePositionY = Mathf.FloorToInt(spriteRect.y + p.y);
                        }
                        else if (p.y > rr.height - border.w)
                        {
                            texturePositionY = Mathf.FloorToInt(spriteRect.y + spriteRect.height - (rr.height - p.y));
                        }
                        else
                        {
                            texturePositionY = Mathf.FloorToInt(spriteRect.y + border.y +
                                                                ((p.y - border.y) / (rr.height - border.y - border.w)) *
                                                                (spriteRect.height - border.y - border.w));
                        }
                        break;
                    }
                default:
                    // Other image types scale the whole rect onto the sprite region. Example: p.x
                    // 50 in a 200-wide rect over a 64-wide region at x 0 gives texel 16.
                    texturePositionX = Mathf.FloorToInt(spriteRect.x + spriteRect.width * p.x / rr.width);
                    texturePositionY = Mathf.FloorToInt(spriteRect.y + spriteRect.height * p.y / rr.height);
                    break;
            }

            try
            {
                // GetPixel throws a UnityException when the texture lacks read access, which is
                // the case handled below.
                return sprite.texture.GetPixel(texturePositionX, texturePositionY).a > 0f;
            }
            catch (UnityException e)
            {
                Debug.LogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");
                Destroy(this);
                return false;
            }
        }
    }
}

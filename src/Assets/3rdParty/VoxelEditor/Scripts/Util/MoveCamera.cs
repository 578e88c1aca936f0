/*
 * Pans the camera rig when the pointer is in a band along a screen edge. Each frame, the offset
 * from the screen centre is reduced to its larger axis and normalised. The parent transform then
 * moves that way at speed units per second.
 */
using TalreVan;
using UnityEngine;

namespace VoxelEditor.Util
{
    public class MoveCamera : MonoBehaviour
    {
        [SerializeField] private InputController input;
        [SerializeField] private float outerBorderWidth = 100f;
        [SerializeField] private float innerBorderWidth = 50f;
        [SerializeField] private float speed;

        private void Update()
        {
            Move(input.ActiveInputProvider.Position);
        }

        private void Move(Vector2 pos)
        {
            if (!this.enabled)
                return;

            var dir = (Vector3) (pos - new Vector2(Screen.width, Screen.height) / 2);
            dir.z = 0;
            // Keeping only the dominant axis gives straight pans. For example, a pointer at (1900,
            // 600) on a 1920x1080 screen has offset (940, 60), so the camera pans right only.
            if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
            {
                dir.y = 0;
            }
            else
            {
                dir.x = 0;
            }

            dir.Normalize();

            // The band starts innerBorderWidth inside each edge and reaches outerBorderWidth
            // beyond it, so a pointer just off-screen still pans.
            if (
                pos.x > Screen.width - innerBorderWidth
                && pos.x < Screen.width + outerBorderWidth
                || pos.x < innerBorderWidth
                && pos.x > (-outerBorderWidth)
                || pos.y > Screen.height - innerBorderWidth
                && pos.y < Screen.height + outerBorderWidth
                || pos.y < innerBorderWidth
                && pos.y > (-outerBorderWidth)
            )
                transform.parent.position +=
                    (transform.right * dir.x + transform.up * dir.y) * (speed * Time.deltaTime);
        }
    }
}

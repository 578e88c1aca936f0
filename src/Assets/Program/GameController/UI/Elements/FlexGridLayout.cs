/*
 * Lays out the children as a grid of equal cells that divide the parent rect. The fit type decides
 * how rows and columns are derived, and fitX and fitY decide whether the cell size comes from the
 * available space. All sizing and positioning happen in CalculateLayoutInputHorizontal; the other
 * layout callbacks are empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Elements
{
    public class FlexGridLayout : LayoutGroup
    {
        [SerializeField] private FitType fitType;
        [SerializeField] private Vector2 spacing;
        [SerializeField] private bool fitX;
        [SerializeField] private bool fitY;

        [SerializeField] private int rows;
        [SerializeField] private int columns;

        private Vector2 cellSize;

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();

            // These fit types force fitX and fitY on and start from a grid of ceil(sqrt(n)) cells
            // per side. Example: 5 children give 3 by 3, which WIDTH then trims to ceil(5/3) = 2
            // rows.
            if (fitType == FitType.UNIFORM || fitType == FitType.WIDTH || fitType == FitType.HEIGHT)
            {
                fitX = true;
                fitY = true;
                float squareRt = Mathf.Sqrt(transform.childCount);
                rows = Mathf.CeilToInt(squareRt);
                columns = Mathf.CeilToInt(squareRt);
            }

            if (fitType == FitType.WIDTH || fitType == FitType.FIXED_COLUMNS)
            {
                rows = Mathf.CeilToInt(transform.childCount / (float)columns);
            }

            if (fitType == FitType.HEIGHT || fitType == FitType.FIXED_ROWS)
            {
                columns = Mathf.CeilToInt(transform.childCount / (float)rows);
            }

            var parentWidth = rectTransform.rect.width;
            var parentHeight = rectTransform.rect.height;

            // Each cell gets its share of the size left after spacing and padding. Example: width
            // 300, 3 columns, spacing 10, padding 5 on each side gives 100 - 6.67 - 1.67 - 1.67 =
            // 90, and 3×90 + 20 + 10 = 300.
            var cellWidth = parentWidth / columns - (spacing.x / columns) * (columns - 1) -
                            (padding.right / (float)columns) - (padding.left / (float)columns);
            var cellHeight = parentHeight / rows - (spacing.y / rows) * (rows - 1) -
                             (padding.top / (float)rows) - (padding.bottom / (float)rows);

            cellSize.x = fitX ? cellWidth : cellSize.x;
            cellSize.y = fitY ? cellHeight : cellSize.y;

            // Children fill rows from left to right, with positions measured from the top-left.
            // Example: index 4 with 3 columns lands in row 1, column 1.
            for (int i = 0; i < rectChildren.Count; i++)
            {
                var rowCount = i / columns;
                var columnCount = i % columns;

                var xPos = (cellSize.x + spacing.x) * columnCount + padding.left;
                var yPos = (cellSize.y + spacing.y) * rowCount + padding.top;

                SetChildAlongAxis(rectChildren[i], 0, xPos, cellSize.x);
                SetChildAlongAxis(rectChildren[i], 1, yPos, cellSize.y);
            }
        }

        public override void CalculateLayoutInputVertical()
        {
        }

        public override void SetLayoutHorizontal()
        {
        }

        public override void SetLayoutVertical()
        {
        }
    }
}

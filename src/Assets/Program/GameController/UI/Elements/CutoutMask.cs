using UnityEngine;
using UnityEngine.UI;

namespace UI.Elements
{
    public class CutoutMask : Image
    {
        public override Material materialForRendering => GenerateMaskMaterial();

        private Material GenerateMaskMaterial()
        {
            var newMat = new Material(base.materialForRendering);
            newMat.SetInt("_StencilComp", (int)UnityEngine.Rendering.CompareFunction.NotEqual);

            return newMat;
        }
    }
}

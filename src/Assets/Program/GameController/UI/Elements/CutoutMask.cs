/*
 * An Image whose rendering material is a copy of the usual one with the stencil comparison set to
 * NotEqual, so it draws only where the stencil value differs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Elements
{
    public class CutoutMask : Image
    {
        private Material baseMaterial;
        private Material maskMaterial;

        // made again only when the base material changes, the one before destroyed
        public override Material materialForRendering =>
            base.materialForRendering == baseMaterial ? maskMaterial : GenerateMaskMaterial();

        private Material GenerateMaskMaterial()
        {
            // The earlier copy is destroyed so that copies do not pile up each time the base
            // material changes.
            if (maskMaterial != null)
                Destroy(maskMaterial);

            baseMaterial = base.materialForRendering;
            var newMat = new Material(baseMaterial);
            newMat.SetInt("_StencilComp", (int)UnityEngine.Rendering.CompareFunction.NotEqual);

            return maskMaterial = newMat;
        }
    }
}

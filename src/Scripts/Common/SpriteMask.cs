/*
 * After every Update, converts the local rectangle maskSize to world corners through this
 * transform. It writes those corners and the mask type into every assigned material as _MaskType
 * and _MaskClip, for the materials' shaders to read.
 */
using UnityEngine;

public class SpriteMask : MonoBehaviour
{
    public enum MaskType
    {
        None,
        MaskCanRotate,
        MaskedCanRotate
    }

    public MaskType maskType;
    public Rect maskSize;
    public Material[] maskMaterials;

    void LateUpdate()
    {
        if (maskMaterials == null)
        {
            return;
        }
        // Only two opposite corners are transformed, so under rotation the clip is the box those
        // two world points span, not the rotated rectangle.
        Vector3 min = transform.TransformPoint(new Vector3(maskSize.xMin, maskSize.yMin, 0));
        Vector3 max = transform.TransformPoint(new Vector3(maskSize.xMax, maskSize.yMax, 0));
        foreach (Material m in maskMaterials)
        {
            if (m)
            {
                m.SetInt("_MaskType", (int)maskType);
                m.SetVector("_MaskClip", new Vector4(min.x, min.y, max.x, max.y));
            }
        }
    }
}

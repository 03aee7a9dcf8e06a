/*
 * Computes a usable radius for a minimap image from its RectTransform, caching the RectTransform
 * lookup after the first access.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("MiniMap/Inner map")]
[RequireComponent(typeof(Image))]
public class InnerMap : MonoBehaviour
{
    private RectTransform _innerMapRect;

    public RectTransform InnerMapRect
    {
        get
        {
            if (!_innerMapRect)
            {
                _innerMapRect = GetComponent<RectTransform>();
            }
            return _innerMapRect;
        }
    }

    public float getMapRadius()
    {
        Vector3[] v = new Vector3[4];
        InnerMapRect.GetLocalCorners(v);
        float tmpRadius;
        // Takes the smaller of the two distances from the pivot to the bottom-left corner; for a
        // centered 200x100 rect, v[0] is (-100,-50), giving 50.
        if (Mathf.Abs(v[0].x) < Mathf.Abs(v[0].y))
        {
            tmpRadius = Mathf.Abs(v[0].x);
        }
        else
        {
            tmpRadius = Mathf.Abs(v[0].y);
        }

        return tmpRadius;
    }
}

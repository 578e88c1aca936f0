/*
 * Declares a filter that maps the last and next points to a filtered point.
 */
using UnityEngine;

namespace TalreVan.Filter
{
    public interface IInputFilter
    {
        Vector3 Filter( Vector3 lastPoint, Vector3 nextPoint );
    }
}

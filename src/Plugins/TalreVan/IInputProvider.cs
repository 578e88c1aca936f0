/*
 * Describes a 2D input source with click, press, release and position-change events, plus current
 * position, click progress, active state and priority.
 */
using System;
using UnityEngine;

namespace TalreVan
{
    public interface IInputProvider
    {
        event Action< Vector2 > OnClick;
        event Action< Vector2 > OnPress;
        event Action< Vector2 > OnRelease;
        event Action< Vector2, Vector2 > OnPositionChanged;

        Vector2 Position { get; }
        float ClickProgress { get; }
        bool IsActive { get; }
        int Priority { get; }
    }
}

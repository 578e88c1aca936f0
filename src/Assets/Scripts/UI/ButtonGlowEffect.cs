/*
 * Scales its RectTransform uniformly by the inherited progress value every frame, so progress 0.5
 * draws it at half size.
 */
using UI.Effects;
using UnityEngine;

public class ButtonGlowEffect : ProgressEffect
{
    private RectTransform rectTransform;

    protected override void Awake()
    {
        base.Awake();
        rectTransform = transform as RectTransform;
    }

    public void Update()
    {
        rectTransform.localScale = Vector3.one * progress;
    }
}

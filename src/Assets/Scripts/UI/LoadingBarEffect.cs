/*
 * Copies the inherited progress value into the fill amount of the Image on the same object every
 * frame.
 */
using UI.Effects;
using UnityEngine;
using UnityEngine.UI;

public class LoadingBarEffect : ProgressEffect
{
    private Image img;

    protected override void Awake()
    {
        base.Awake();
        img = GetComponent<Image>();
    }

    void Update()
    {
        img.fillAmount = progress;
    }
}

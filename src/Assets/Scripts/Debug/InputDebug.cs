/*
 * Shows the state of the active input provider in a text label for debugging. Start subscribes
 * four handlers to the provider the input controller holds. On each provider change it moves those
 * handlers from the old provider to the new one. The handlers only record the time and position of
 * the last click, press, release and position change. Update rebuilds the label every frame from
 * those records and the provider's live position.
 */
using System;
using TalreVan;
using TMPro;
using UnityEngine;

public class InputDebug : MonoBehaviour
{
    [SerializeField] private TMP_Text debugText;
    private IInputProvider inputProvider;
    private DateTime lastClickTime;
    private Vector2 lastClickPosition;
    private DateTime lastPressTime;
    private Vector2 lastPressPosition;
    private DateTime lastChangedTime;
    private Vector2 lastChangedPositionOld;
    private Vector2 lastChangedPositionNew;
    private DateTime lastRelease;
    private Vector2 lastReleasePosition;

    private void Start()
    {
        // This handler is registered before inputProvider is assigned, but it can only read the
        // field after Start has set it below. It must unsubscribe from the old provider before
        // replacing the field, or the old provider would keep calling these handlers.
        InputController.Instance.OnProviderChanged += () =>
        {
            // Remove events from old InputProvider
            inputProvider.OnClick -= Click;
            inputProvider.OnPress -= Press;
            inputProvider.OnRelease -= Release;
            inputProvider.OnPositionChanged -= Changed;
            inputProvider = InputController.Instance.ActiveInputProvider;

            // Subscribe to new input provider
            inputProvider.OnClick += Click;
            inputProvider.OnRelease += Release;
            inputProvider.OnPositionChanged += Changed;
            inputProvider.OnPress += Press;
        };
        inputProvider = InputController.Instance.ActiveInputProvider;
        inputProvider.OnClick += Click;
        inputProvider.OnRelease += Release;
        inputProvider.OnPositionChanged += Changed;
        inputProvider.OnPress += Press;
    }

    private void Changed(Vector2 oldPosition, Vector2 newPosition)
    {
        lastChangedTime = DateTime.Now;
        lastChangedPositionOld = oldPosition;
        lastChangedPositionNew = newPosition;
    }

    private void Release(Vector2 pos)
    {
        lastRelease = DateTime.Now;
        lastReleasePosition = pos;
    }

    private void Update()
    {       
        debugText.text = "";
        debugText.text += "Current Position: " + inputProvider.Position + "\n";
        debugText.text += "Last Click Position: " + lastClickPosition + "\n";
        // Until the first click, lastClickTime keeps DateTime's default value, so the elapsed time
        // shown is very large.
        debugText.text += "Time since last Click: " + (DateTime.Now - lastClickTime) + "\n";
        debugText.text += "Last Press Position: " + lastPressPosition + "\n";
        debugText.text += "Time since last Press: " + (DateTime.Now - lastPressTime) + "\n";
        debugText.text += "Last Release Position: " + lastReleasePosition + "\n";
        debugText.text += "Time since last Release: " + (DateTime.Now - lastRelease) + "\n";
    }

    private void Click(Vector2 pos)
    {
        lastClickTime = DateTime.Now;
        lastClickPosition = pos;
    }

    private void Press(Vector2 pos)
    {
        lastPressTime = DateTime.Now;
        lastPressPosition = pos;
    }
}

/*
 * Keeps a label showing a slider's value, and ChangeValue steps the slider by a given amount. The
 * value is written with the invariant culture, so the decimal separator does not change with the
 * device locale.
 */
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChangeSliderValue : MonoBehaviour
{
    [SerializeField] private Slider slider;
    [SerializeField] private TMP_Text valueLabel;

    private void Awake()
    {
        UpdateUi();
        slider.onValueChanged.AddListener(value => UpdateUi());
    }

    private void UpdateUi()
    {
        valueLabel.text = slider.value.ToString(CultureInfo.InvariantCulture);
    }

    public void ChangeValue(float i)
    {
        slider.value += i;
    }
}

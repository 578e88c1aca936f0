/*
 * Fits the window to one of a list of supported aspect ratios at startup. The ratio is taken as
 * height over width and compared with y over x of each entry. An entry within 0.1 keeps the
 * current resolution in fullscreen; otherwise the nearest entry sets a new size, keeping the
 * screen's width in portrait or its height in landscape. The chosen size is shown in a text field.
 */
using System;
using TMPro;
using UnityEngine;
using Object = System.Object;

public class SetScreenResolution : MonoBehaviour
{
    /// <summary>
    /// Each entry is read as x : y, with y matched against the screen height and x against the
    /// width; at least one entry is required because the search starts from index 0.
    /// </summary>
    [SerializeField] private Vector2[] supportedAspectRatios;
    [SerializeField] private TMP_Text  debug;
    
    private void Awake()
    {
        var aspectRatio = (float)Screen.height / Screen.width;
        if(!IsSupportedAspectRatio(aspectRatio, out var closestAspectRatio))
        {
            int width;
            int height;
            // Portrait keeps the width and derives the height. For example, 1080 wide with closest
            // (9, 16) gives height round(1080 * 16 / 9) = 1920.
            if (Screen.height > Screen.width)
            {
                var factor = closestAspectRatio.y / closestAspectRatio.x;
                width = Screen.width;
                height = Mathf.RoundToInt(Screen.width * factor);
            }
            else
            {
                // Landscape keeps the height and derives the width. For example, 1200 high with
                // closest (4, 3) gives width round(1200 * 4 / 3) = 1600.
                var factor = closestAspectRatio.x / closestAspectRatio.y;
                width = Mathf.RoundToInt(Screen.height * factor);
                height = Screen.height;
            }
            Screen.SetResolution(width,height, Screen.fullScreen);
            Debug.Log(width + ":" + height);
            Debug.Log(closestAspectRatio.x + ":" + closestAspectRatio.y);
            debug.text = width + ":" + height;
        }
        else
        {
            Screen.SetResolution(Screen.currentResolution.width,Screen.currentResolution.height, true);
            debug.text = Screen.currentResolution.width+ ":" + Screen.currentResolution.height;
        }
    }

    /// <summary>
    /// Returns true at the first entry within 0.1 of the screen ratio, which need not be the
    /// closest one; closestAspectRatio is updated before each check, so it holds the best entry
    /// seen so far.
    /// </summary>
    private bool IsSupportedAspectRatio(float aspectRatio, out Vector2 closestAspectRatio)
    {
        closestAspectRatio = supportedAspectRatios[0];
        foreach (var nativeAspectRatio in supportedAspectRatios)
        {
            // Differences are in height-over-width units. For example, 1920x1080 gives 0.5625,
            // which matches (16, 9) exactly, while (4, 3) at 0.75 differs by 0.1875.
            var difference = Mathf.Abs((nativeAspectRatio.y / nativeAspectRatio.x) - aspectRatio);
            if (difference < Mathf.Abs((closestAspectRatio.y / closestAspectRatio.x) - aspectRatio))
            {
                closestAspectRatio = nativeAspectRatio;
            }
            if (difference < 0.1)
            {
                return true;
            }
        }

        return false;
    }
}

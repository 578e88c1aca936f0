/*
 * Saves two screenshots of the same moment into a folder under the user's Pictures directory, one
 * with the UI and one without. A coroutine hides the listed canvases between the two captures,
 * then plays a shutter sound and flashes an overlay image for 0.05 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Data;
using Util;

public class Screenshot : MonoBehaviour
{
    private const string FILENAME = "_Screenshoot";
    private const string FILENAME_UI = "_ScreenshootWithUI";
    private const string EXTENSION = ".png";
    
    [SerializeField] private GameObject[] canvas;
    [SerializeField] private GameObject cameraEffectImage;
    [SerializeField] private SoundLibrary lib;
    [SerializeField] private SoundType soundToPlay;

    public void TakeScreenshot()
    {
        StartCoroutine(ScreenshotRoutine());
    }

    private IEnumerator ScreenshotRoutine()
    {
        DateTime now = DateTime.Now;
        // The timestamp is used as a file name prefix, so both shots of one call share it and
        // calls in different seconds do not collide.
        string time = now.ToString("yyyy-MMM-dd-HHmmss");
        
        var folderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) + "/Eye_Build_It_Creator";
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }
        
        // CaptureScreenshot writes at the end of the frame, so this shot still shows the UI;
        // yielding a frame lets it finish before the canvases are hidden.
        ScreenCapture.CaptureScreenshot(folderPath + "/"+ time+FILENAME_UI+EXTENSION);
        yield return null;
        foreach (var item in canvas)
        {
            item.SetActive(false);
        }
        // Canvases hidden in this frame are already gone when this capture is rendered at the end
        // of the frame, and they are shown again one frame later.
        ScreenCapture.CaptureScreenshot(folderPath + "/"+ time+FILENAME+EXTENSION);
        yield return null;
        foreach (var item in canvas)
        {
            item.SetActive(true);
        }
        
        AudioSourcePool.Instance.Play(lib.GetSound(soundToPlay), lib.GetMixerGroup(soundToPlay));
        cameraEffectImage.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        cameraEffectImage.SetActive(false);
    }
}

/*
 * Writes a screenshot to a relative file name, which Unity places under persistentDataPath on
 * mobile, and later reads that file back as a texture.
 */
using UnityEngine;
using System.IO;

public static class ScreenCaptureManager
{
    const string imagePath = "screenshot.png";

    public static string ImagePath
    {
        get
        {
            return Application.persistentDataPath + "/" + imagePath;
        }
    }

    public static void Capture()
    {
        // The file is written at the end of the frame, so GetCaptureTexture2D must run after that
        // point.
        ScreenCapture.CaptureScreenshot(imagePath);
    }

    public static Texture2D GetCaptureTexture2D()
    {
        byte[] bytes = File.ReadAllBytes(ImagePath);
        // LoadImage resizes the texture to the PNG's own size.
        Texture2D texture = new Texture2D(Screen.width, Screen.height);
        texture.LoadImage(bytes);
        return texture;
    }

}

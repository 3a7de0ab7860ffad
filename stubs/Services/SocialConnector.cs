// Stand-in for the SocialConnector share plug-in, which can't be had here: the share sheet prints
// the text, the link and the image path with the image's size in bytes.
using System.IO;
using UnityEngine;

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url, string textureUrl)
        {
            long size = File.Exists(textureUrl) ? new FileInfo(textureUrl).Length : 0;
            Engine.Print("share", text + " | " + url + " | " + textureUrl + " (" + size + " bytes)");
        }
    }
}

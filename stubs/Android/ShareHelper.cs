// Stands in for com.uxlib.social.ShareHelper, the Android share sheet of uxLib: records every text (and image) it is given.
using System.Collections.Generic;
using UnityEngine;

namespace com.uxlib.social
{
    public class ShareHelper
    {
        public static readonly List<string> Shared = new List<string>();

        public void share(string text, byte[] image)
        {
            var line = image != null ? text + " [image]" : text;
            Shared.Add(line);
            Debug.Log("Share: " + line);
        }
    }
}

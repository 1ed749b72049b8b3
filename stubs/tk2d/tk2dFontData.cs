// Stands in for 2D Toolkit's font asset: present when Resources/<path>.json exists (glyphs are not shipped).
using System.IO;
using UnityEngine;

public class tk2dFontData : Object
{
    public static tk2dFontData Load(string path)
    {
        return File.Exists(Path.Combine(Resources.Root, path + ".json")) ? new tk2dFontData() : null;
    }
}

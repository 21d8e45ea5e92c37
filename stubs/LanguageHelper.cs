// Stand-in for the porting SDK's text add-on, which hands texts to a TextMeshPro renderer. There is
// no such renderer here, so the texts stay as they are.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LanguageHelper
{
    public static void AddonTMPUGUI(List<Text> texts)
    {
        if (texts.Count > 0)
            Debug.Log("LanguageHelper: no TextMeshPro renderer, " + texts.Count + " texts left as they are");
    }
}

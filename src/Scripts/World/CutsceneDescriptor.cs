/*
 * Progression item naming a cutscene and whether an overlay is shown with it, on by default.
 */
using UnityEngine;

public class CutsceneDescriptor : ProgressionItemDescriptor
{
    //cutscene parameters
    public string m_CutsceneName;
    public bool m_ShowOverlay = true;
}

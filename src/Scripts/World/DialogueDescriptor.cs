/*
 * Asset holding a dialogue script: an ordered list of lines, each with the speaking character, the
 * expression shown and the text.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogueDescriptor : ScriptableObject 
{
    [System.Serializable]
    public class Dialogue
    {
        public DialogueContentView.Character  m_Type;
        public DialogueContentView.Expression m_Expression;
        public string                         m_Text;
    }

    public List<Dialogue> m_DialogScript;
}

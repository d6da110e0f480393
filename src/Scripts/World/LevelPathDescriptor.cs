/*
 * Path unlock item with no fields of its own; levels refer to it through m_PathUnlock.
 */
using UnityEngine;

public class LevelPathDescriptor : ProgressionItemDescriptor
{
}

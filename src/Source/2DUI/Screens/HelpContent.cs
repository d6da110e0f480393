using UnityEngine;

// One card of a help sequence: its picture and the subtitle under it.
[System.Serializable]
public class HelpContent
{
	//Path of the card's sprite
	[WeakLink(typeof(Sprite))]
	public string Image;

	//Term of the subtitle
	public string Subtitle;
}

/*
 * Enums for spreadsheet update modes and term types; Text is zero and later members count up from
 * it.
 */
using System;
namespace I2.Loc
{
	#region Enums

	public enum eSpreadsheetUpdateMode
	{
		None,
		Replace,
		Merge,
		AddNewTerms,
	}
	public enum eTermType
	{
		Text = 0,
		Font,
		Texture,
		AudioClip,
		GameObject,
		Sprite,
		Object
	}
	
	#endregion
}

/// <summary>
/// String constants naming the project's GameObject tags, for tag comparisons without repeated
/// literals; each value must match a tag defined in the project, including Unity's built-in ones
/// such as Untagged and MainCamera.
/// </summary>
public static class Tags {

	public static readonly string Untagged = "Untagged";
	public static readonly string Respawn = "Respawn";
	public static readonly string Finish = "Finish";
	public static readonly string EditorOnly = "EditorOnly";
	public static readonly string MainCamera = "MainCamera";
	public static readonly string Player = "Player";
	public static readonly string GameController = "GameController";
	public static readonly string Character = "Character";
	public static readonly string HidingPlace = "HidingPlace";
	public static readonly string GateRock = "GateRock";
	public static readonly string NavMeshLink = "NavMeshLink";
	public static readonly string Cookie = "Cookie";   
	public static readonly string Token = "Token";
	public static readonly string CharacterRoot = "CharacterRoot";
}

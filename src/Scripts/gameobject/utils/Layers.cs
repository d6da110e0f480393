/// <summary>
/// String constants naming the project's layers, so code can refer to a layer through a field
/// instead of a repeated literal. Each value must match a layer name set in the project exactly,
/// since Unity's layer lookups work by name.
/// </summary>
public static class Layers {

    public static readonly string Default = "Default";
    public static readonly string TransparentFX = "TransparentFX";
    /// <summary>
    /// This value contains a space, unlike its field name, because it matches Unity's built-in
    /// layer name.
    /// </summary>
    public static readonly string IgnoreRaycast = "Ignore Raycast";
    public static readonly string Water = "Water";
    public static readonly string UI = "UI";
    public static readonly string Wall = "Wall";
    public static readonly string TransparentWall = "TransparentWall";
    public static readonly string Whole = "Whole";
    public static readonly string Touch = "Touch";
    public static readonly string GravityCollider = "GravityCollider";
    public static readonly string DiodeTouch = "DiodeTouch";
    public static readonly string HUD = "HUD";
    public static readonly string SkyCamera = "SkyCamera";
    public static readonly string Character = "Character";
    public static readonly string ScenarioObjects = "ScenarioObjects";
    public static readonly string NavMeshCollider = "NavMeshCollider";
    public static readonly string ScoreCollider = "ScoreCollider";
    public static readonly string UI3D = "UI3D";
    public static readonly string UI3DFX = "UI3DFX";
    public static readonly string CharacterRoot = "CharacterRoot";
    public static readonly string Snowman = "Snowman";
    public static readonly string nolightmap = "nolightmap";
    public static readonly string Balloon = "Balloon";
}

/// <summary>
/// One track row: level and image names, display text, laps, grade and difficulty, lighting, fog
/// and flare settings, plus the player's best record and time-attack list.
/// </summary>
public class TrackInfo
{
    public uint Index;
    public string LevelName;
    public string ImageFileName;
    public string TrackName;
    public string Identify;
    public int LoadLength;
    public int MaxLaps;
    public int Grade;
    public int Difficult;
    public int IsNight;
    public int EnergyType;
    public string Explain;
    public int Fog;
    public float[] FogColor;
    public float FogDensity;
    public float[] AmbientLight;
    public string SkyBoxMtrl;
    public float HaloStrength;
    public float FlareStrength;
    public string HaloTexture;
    public string SpotCookie;
    public int UseRight;
    /// <summary>
    /// Starts at int.MaxValue, so any real recorded time compares lower.
    /// </summary>
    public int MyBestRecord = 2147483647;
    /// <summary>
    /// Each track gets its own time-attack list object.
    /// </summary>
    public GS_ST.GC_TimeAttackList pTimeAttack = new GS_ST.GC_TimeAttackList();
}

public enum BuildType
{
    eRelease,
    eIndiecade,
    eIGF,
    eTesting,
    ePlayer,
    eSonkwo,
    eGameConnection,
}

/// <summary>
/// The build's settings, set in the inspector.
/// </summary>
public class RuneStoneConfig : Singleton2Mono<RuneStoneConfig>
{
    public BuildType buildType = BuildType.eRelease;

    void Awake()
    {
        SetIntance(this);
    }
}

/// <summary>
/// Audio manager subtype with no members beyond those AudioManager provides.
/// </summary>
public class WaterSkeeterAudioManager : AudioManager
{
}

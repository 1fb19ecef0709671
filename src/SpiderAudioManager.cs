/// <summary>
/// Audio manager subtype adding nothing to the inherited AudioManager behavior.
/// </summary>
public class SpiderAudioManager : AudioManager
{
}

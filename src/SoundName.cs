/*
 * Sound clips; each is Resources/Sound/<name>.wav.
 */
namespace HOF
{
    public enum SoundName
    {
        button,
        GetBadge,
        stamp,
        bgm1,
    }
}

/*
 * The game's eight chapters, one per day.
 */
namespace HOF
{
    public enum MissionName
    {
        Mission0,
        Mission1,
        Mission2,
        Mission3,
        Mission4,
        Mission5,
        Mission6,
        Mission7,
    }
}

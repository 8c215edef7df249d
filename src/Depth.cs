/*
 * Window layer (WindowBase.m_Depth).
 */
namespace HOF
{
    public enum Depth
    {
        Normal,
        Top,
    }
}

/*
 * One name per window; it is also the view file name under Resources/Window/.
 */
namespace HOF
{
    public enum WindowName
    {
        Window_Start,
        Window_CW,
        Window_Store,
        Window_Setting,
        Window_Review,
        Window_Photo,
        Window_End,
        Window_GetBadge,
        Window_Pause,
        Window_Tips,
        Window_Common,
        Window_Bag,
        Window_Achievement,
        Window_Book,
    }
}

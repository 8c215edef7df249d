/*
 * The messages NotificationCenter carries.
 */
namespace HOF
{
    public enum NotificationName
    {
        RefreshRedIcon,     // 刷新红点
    }
}

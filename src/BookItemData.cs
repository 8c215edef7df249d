/*
 * One photo or diary record of the saves: its name, whether the player owns it (IsGet > 0) and
 * whether its hint is unlocked (WatchTip > 0).
 */
using System;

namespace HOF
{
    [Serializable]
    public class BookItemData
    {
        public string Name;
        public int IsGet;       // 是否获得
        public int WatchTip;    // 提示是否已解锁
    }
}

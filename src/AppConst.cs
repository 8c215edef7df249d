/*
 * The app's outside addresses: the store page to rate the game and the publisher's more-games page.
 * Placeholders: fill in the real addresses before release.
 */
using UnityEngine;

namespace HOF
{
    public static class AppConst
    {
        /// <summary>
        /// 好评地址
        /// </summary>
        public static string LikeUrl = "YOUR_LIKE_URL";

        /// <summary>
        /// 更多游戏地址
        /// </summary>
        public static string MoreGameUrl = "YOUR_MORE_GAME_URL";

        public static void OpenMoreGame()
        {
            Application.OpenURL(MoreGameUrl);
        }
    }
}

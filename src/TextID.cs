/*
 * Ids of the fixed texts of the language table; each number is the id of its line there.
 */
namespace HOF
{
    public enum TextID
    {
        BtnYes = 1,                 // 确定
        BtnCancel = 2,              // 取消
        ConnectionFailedTitle = 3,  // 连接失败标题
        ConnectionFailedContent = 4,// 连接失败内容
        CongratulationTitle = 5,    // 恭喜标题
        CongratulationContent = 6,  // 通关恭喜内容
        GoldNotEnough = 7,          // 金币不足
        BtnGetGold = 8,             // 获取金币
        TrapedTitle = 9,            // 看广告的标题
        AdEnough = 10,              // 今日广告次数已用完
        AdNotReady = 11,            // 广告未准备好
        DeleteSaveContent = 12,     // 删除存档询问
        BtnSkip = 13,               // 跳过
        Language = 14,              // 当前语言名
    }
}

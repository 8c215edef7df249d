/*
 * The chapters' hint progress, one save file per chapter: HOF_1_Mission{index}_Tip.
 */
namespace HOF
{
    public class TipManager
    {
        private static TipManager m_Instance;

        public static TipManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new TipManager();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// 清除该章节的提示进度
        /// </summary>
        public void ClearDataByMission(int index)
        {
            FileManager.DeleteFile("HOF_1_Mission" + index + "_Tip");
        }
    }
}

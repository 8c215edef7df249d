/*
 * One achievement of the table Resources/Data/Achievement.json.
 */
using System;

namespace HOF
{
    [Serializable]
    public class AchievementData
    {
        public int ID;
        public string Name;
    }
}

using UnityEngine;

/// <summary>
/// Unlocks achievements on the games service. Each achievement's id is its type name.
/// </summary>
public class AchievementManager
{
    public enum ACHIEVEMENT_TYPE
    {
        FIRSTSTEP,
        FIRSTPOPO,
        COLLECTOR,
        OVER_50,
        OVER_100,
        OVER_200
    }

    public static void CheckAchievement(ACHIEVEMENT_TYPE _type)
    {
        Social.ReportProgress(_type.ToString(), 100.0, (bool success) => {
            Debug.Log("Achievement " + _type + " : " + success);
        });
    }
}

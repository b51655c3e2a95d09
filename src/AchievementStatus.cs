/*
 * Holds one achievement's state: its step count and a list of per-level flags stored as
 * ReceivedStatus ints, which AchievementData appends to and saves.
 */
using System.Collections.Generic;

public class AchievementStatus
{
    public enum ReceivedStatus
    {
        NotReceived = 0,
        Received = 1,
        ReceivedAndGrabbedBonus = 2
    }

    public Achievement.eType Name;
    /// <summary>
    /// IsAlreadyReceived reports false while the count is still -1.
    /// </summary>
    public int CompletedSteps = -1; // -1 Это как NULL не значения нет
    public List<int> IsReceived = new List<int>(); //Были ли Полученны награды и были ли они выпоненны

    public bool IsAlreadyReceived(Achievement.eType Achiev, int achievLevel)
    {
        if(CompletedSteps == -1)
        {
            return false;
        }
        if(IsReceived.Count < 1)
        {
            return false;
        }
        if(IsReceived.Count <= achievLevel)
        {
            return false;
        }

        // Both Received and ReceivedAndGrabbedBonus count as received.
        if(IsReceived[achievLevel] > 0)
        {
            return true;
        }
        return false;
    }

    public ReceivedStatus GetReceivedStatus(int level)
    {
        if(IsReceived.Count < 1)
        {
            return ReceivedStatus.NotReceived;
        }

        // When MaximumValue is 1, flag 0 is returned whatever level is passed.
        if(AchievementsManager.Link.Achievements[(int)Name].MaximumValue == 1)
        {
            return (ReceivedStatus)IsReceived[0];
        }

        if(IsReceived.Count <= level)
        {
            return ReceivedStatus.NotReceived;
        }

        return (ReceivedStatus)IsReceived[level];
    }

    public void SetReceivedStatus(ReceivedStatus rstatus, int level)
    {
        // Only existing flags can be changed; a level past the end is ignored.
        if(IsReceived.Count <= level)
        {
            return;
        }

        IsReceived[level] = (int)rstatus;
    }

    public int GetActualLevel()
    {
        if(AchievementsManager.Link.Achievements[(int)Name].MaximumValue == 1)  //Если есть ачивки и нет уровней. 
        {
            // Returns 5 when MaximumValue is 1; otherwise returns the number of flags.
            return 5;
        }
        return IsReceived.Count;
    }

}

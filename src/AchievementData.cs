/*
 * Keeps each achievement's progress for the player in memory, loads it from PlayerPrefs when
 * constructed and writes each entry back through SaveAchievement. Progress goes from AddProgress
 * to SetProgress, which caps it at MaximumValue, awards every level whose threshold is reached
 * through Give, and saves. Give appends a Received flag, saves, and raises
 * DelegatesManager.OnPlayerReceivedAchievement. The level queries compare the IsReceived flags
 * with LevelValue. Every lookup indexes AchievementsManager.Link.Achievements by (int)eType, so
 * that list must be ordered like the enum.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementData
{
    /// <summary>
    /// Holds one status per achievement definition; SetProgress adds an entry for any type that
    /// loading did not create.
    /// </summary>
    public List<AchievementStatus> Achievement; // Список ачивок состояния

    public AchievementData()
    {
        Achievement = new List<AchievementStatus>();
      
        // Reads AchievementsManager.Link.Achievements, so that manager must exist before this
        // object is constructed.
        LoadAchievements();
    }


    public void SaveAllAchievements()
    {
        foreach(AchievementStatus achiev in Achievement)
        {
            SaveAchievement(achiev);
        }
    }

    public void SaveAchievement(AchievementStatus achiev)
    {
        // Keys are "Achiev_" plus the enum name; the flags are joined with commas, so [1, 1, 0] is
        // stored as "1,1,0".
        PlayerPrefs.SetInt("Achiev_" + achiev.Name, achiev.CompletedSteps);
        string achievsStatus = string.Empty;
        foreach(int i in achiev.IsReceived)
        {
            achievsStatus += i + ",";
        }
        achievsStatus = achievsStatus.TrimEnd(',');
        // An empty flag list writes nothing, so a status string stored earlier stays as it was.
        if(achievsStatus.Length > 0)
        {
            PlayerPrefs.SetString("Achiev_Status_" + achiev.Name, achievsStatus);
        }
    }




    private void LoadAchievements()
    {
        foreach(Achievement ach in AchievementsManager.Link.Achievements)
        {
            AchievementStatus stats = new AchievementStatus();
            stats.Name = ach.Name;
            // GetInt returns 0 for a missing key, so a new achievement loads with 0 steps and not
            // the -1 default of AchievementStatus.
            stats.CompletedSteps = PlayerPrefs.GetInt("Achiev_" + ach.Name);
            string achievsStatus = PlayerPrefs.GetString("Achiev_Status_" + ach.Name);
            if(achievsStatus.Length > 0)
            {
                string[] strResult = achievsStatus.Split(',');
                // Any token other than "2" or "1" loads as NotReceived; the flags keep the order
                // they were saved in.
                foreach(string s in strResult)
                {
                    if(s == "2")
                    {
                        stats.IsReceived.Add((int)AchievementStatus.ReceivedStatus.ReceivedAndGrabbedBonus);
                    }
                    else if(s == "1")
                    {
                        stats.IsReceived.Add((int)AchievementStatus.ReceivedStatus.Received);
                    }
                    else
                    {
                        stats.IsReceived.Add((int)AchievementStatus.ReceivedStatus.NotReceived);
                    }
                }
                
            }
            Achievement.Add(stats);
        }
    }

    public void AddProgress(Achievement.eType Achiev, int progress)
    {
        // The current progress is 0 when no status exists yet; a negative amount lowers the
        // progress.
        SetProgress(Achiev, GetProgress(Achiev) + progress);
    }

    public void SetProgress(Achievement.eType Achiev, int progress)
    {
        AchievementStatus achievStatus = GetAchievementStatus(Achiev);
        // Read before the null check, so Achiev must be a valid index into the definitions list.
        int maxSteps = AchievementsManager.Link.Achievements[(int)Achiev].MaximumValue;

        if(achievStatus == null)
        {
            achievStatus = new AchievementStatus();
            achievStatus.Name = Achiev;
            Achievement.Add(achievStatus);
        }

        achievStatus.CompletedSteps = progress;

        // Caps the progress, e.g. MaximumValue 10 and progress 14 store 10.
        if(achievStatus.CompletedSteps > maxSteps)
        {
            achievStatus.CompletedSteps = maxSteps;
        }

        // Covers a single-step achievement: when both the progress and MaximumValue are 1, only
        // level 0 is awarded.
        if(achievStatus.CompletedSteps == 1 && achievStatus.CompletedSteps == AchievementsManager.Link.Achievements[(int)Achiev].MaximumValue && !achievStatus.IsAlreadyReceived(Achiev, 0))
        {
            Give(Achiev, 0);
        }
        else
        {
            List<int> stepsForLevel = AchievementsManager.Link.Achievements[(int)Achiev].LevelValue;
            // Tests the thresholds in ascending order, e.g. LevelValue [5, 20, 50] with 25 steps
            // awards levels 0 and 1 unless their flags are already set. Give appends flags, so a
            // flag's index matches its level only while levels are awarded in this order.
            for(int i = 0; i < stepsForLevel.Count; i++)
            {
                if(achievStatus.CompletedSteps >= stepsForLevel[i] && !achievStatus.IsAlreadyReceived(Achiev, i))
                {
                    Give(Achiev, i);
                }
            }
        }
        // Saves even when no level was awarded, so the new step count is always persisted.
        SaveAchievement(achievStatus);
    }

    public int GetProgress(Achievement.eType Achiev)
    {
        int getProgress = 0;
        AchievementStatus achievStatus = GetAchievementStatus(Achiev);
        if(achievStatus == null)
        {
            return getProgress;
        }
        else
        {
            getProgress = achievStatus.CompletedSteps;
        }
        return getProgress;
    }

    private void Give(Achievement.eType Achiev, int level)
    {
        // Relies on SetProgress having created the status first.
        AchievementStatus achievStatus = GetAchievementStatus(Achiev);
        achievStatus.IsReceived.Add((int)AchievementStatus.ReceivedStatus.Received);

        SaveAchievement(achievStatus);
        // With exactly one level the event reports level 4 in place of the index.
        if(AchievementsManager.Link.Achievements[(int)Achiev].LevelValue.Count == 1)
        {
            level = 4;
        }

        DelegatesManager.OnPlayerReceivedAchievement(Achiev, level);
    }

    public AchievementStatus GetAchievementStatus(Achievement.eType Achiev)
    {   
        // Linear search that returns the first match, or null when none exists.
        foreach(AchievementStatus achievStatus in Achievement)
        {
            if(achievStatus.Name == Achiev)
                return achievStatus;
        }
        return null;
    }

    public int GetAchievementLevel(Achievement.eType Achiev)
    {
        // Returns the highest level index whose flag is set, or 0 when none is set.
        AchievementStatus achievStatus = GetAchievementStatus(Achiev);
        int level = 0;
        for(int i = 0; i < AchievementsManager.Link.Achievements[(int)Achiev].LevelValue.Count; i++)
        {
            if(achievStatus.IsAlreadyReceived(Achiev, i))
            {
                level = i;
            }
        }
        if(level >= AchievementsManager.Link.Achievements[(int)Achiev].LevelValue.Count)
        {
            level = AchievementsManager.Link.Achievements[(int)Achiev].LevelValue.Count - 1;
        }

        return level;
    }

    public int GetNextAchievementLevel(Achievement.eType Achiev)
    {
        // Returns one past the highest received level, capped at the last index, e.g. three levels
        // all received give 3, capped to 2.
        AchievementStatus achievStatus = GetAchievementStatus(Achiev);
        int level = 0;
        for(int i = 0; i < AchievementsManager.Link.Achievements[(int)Achiev].LevelValue.Count; i++)
        {
            if(achievStatus.IsAlreadyReceived(Achiev, i))
            {
                level = i + 1;
            }
        }
        if(level >= AchievementsManager.Link.Achievements[(int)Achiev].LevelValue.Count)
        {
            level = AchievementsManager.Link.Achievements[(int)Achiev].LevelValue.Count - 1;
        }

        return level;
    }
}

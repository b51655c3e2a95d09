using UnityEngine;

public class AchievTest : MonoBehaviour
{
    Player _player;
    public Achievement.eType AchievType;
    public int Progress;
    
    
    // Use this for initialization
    void Start ()
    {
        _player=GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }
	
	// Update is called once per frame
	void Update ()
    {
    }
    /// <summary>
    /// Sets the progress of AchievType straight to Progress, for triggering achievements by hand.
    /// </summary>
    public void GiveAchiev()
    {
        _player.AchievementData.SetProgress(AchievType, Progress);
    }
}

/*
 * Turns pooled death balls from TrapsManager on as the session runs. Start switches them all off.
 * Update keeps ball 0 on once SessionTime exceeds 60 s, ball 1 past 120 s, ball 2 past 180 s and
 * ball 3 past 240 s, so at 130 s balls 0 and 1 are on. SpawnTwoLastDeathBall forces balls 2 and 3
 * on.
 */
using UnityEngine;


public class DeathBallManager : MonoBehaviour
{
    public static DeathBallManager Link { get; private set; }

    void Awake()
    {
        Link = this;
    }

    void Start()
    {
        DisableAllDeathBallStatus();
    }

    public void DisableAllDeathBallStatus()
    {
        for (int i = 0; i < TrapsManager.Link.PoolDeathBall.Count; i++)
        {
            ChangeDeathBallStatus(i, false);
        }
    }

    void Update()
    {
        if (GameManager.Link.SessionTime > 60f)
        {
            ChangeDeathBallStatus(0, true);
        }
        if (GameManager.Link.SessionTime > 120f)
        {
            ChangeDeathBallStatus(1, true);
        }
        if (GameManager.Link.SessionTime > 180f)
        {
            ChangeDeathBallStatus(2, true);
        }
        if (GameManager.Link.SessionTime > 240f)
        {
            ChangeDeathBallStatus(3, true);
        }
    }

    public void SpawnTwoLastDeathBall()
    {
        ChangeDeathBallStatus(2, true);
        ChangeDeathBallStatus(3, true);
    }

    void ChangeDeathBallStatus(int ballID, bool status)
    {
        // Out-of-range ids are ignored, so a smaller pool skips the missing balls.
        if (ballID < 0 || ballID >= TrapsManager.Link.PoolDeathBall.Count)
            return;
        TrapsManager.Link.PoolDeathBall[ballID].gameObject.SetActive(status);
    }
}

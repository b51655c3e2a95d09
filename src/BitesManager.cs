/*
 * Runs the bite attack. Update counts time and calls BiteEnemy on the Z key. BiteEnemy enforces a
 * cooldown, plays the player's attack, picks the nearest registered enemy within 4 units, and
 * damages it when the angle check passes. Enemies join and leave the shared enemies list through
 * AddEnemy and DeleteEnemy. The damage factor and the cooldown come from RemoteSettings, are
 * re-read on every update, and are unsubscribed from in OnDestroy. Start also shows one of two
 * object groups depending on GameMode.
 */
using System.Collections.Generic;
using UnityEngine;

public class BitesManager : MonoBehaviour
{
    public static BitesManager Link;

    public enum gameMode
    {
        SimpleFight,
        AddBites
    }

    public gameMode GameMode;
    [Space (10)]
    public Player player;
    public GameObject[] simpleGameMode;
    public GameObject[] biteGameMode;

    Animator animator;
    float coefToBiteDamage;
    float timeToNextHit;
    float timerOfHits;

    public List<Enemy> enemies = new List<Enemy>();

    private void Awake()
    {
        // Each instance overwrites Link, so the last one to wake is the one other code reaches.
        Link = this;
    }

    private void Start()
    {
        timerOfHits = 0;
        GetValuesFromRS();
        // Values are read once right away, so there is a usable cooldown and factor before any
        // remote update arrives.
        RemoteSettings.Updated += GetValuesFromRS;
        if(GameMode== gameMode.SimpleFight)
            ShowSimpleScene();
        else
            ShowBiteScene();
    }

    void ShowSimpleScene()
    {
        for (int i = 0; i < simpleGameMode.Length; i++)
        {
            simpleGameMode[i].SetActive(true);
        }

        for (int i = 0; i < biteGameMode.Length; i++)
        {
            biteGameMode[i].SetActive(false);
        }
    }

    void ShowBiteScene()
    {
        for (int i = 0; i < simpleGameMode.Length; i++)
        {
            simpleGameMode[i].SetActive(false);
        }

        for (int i = 0; i < biteGameMode.Length; i++)
        {
            biteGameMode[i].SetActive(true);
        }
    }

    private void Update()
    {
        timerOfHits += Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.Z))
        {
            BiteEnemy();
        }
    }


    public void BiteEnemy()
    {
        if (timerOfHits >= timeToNextHit)
        {
            // The timer resets even when no enemy is near, so a missed bite still costs a full
            // cooldown.
            timerOfHits = 0;


            Enemy enem = CheckEnemyBeside();

            player.animationController.Attack();

            if (enem == null)
                return;

            float x = enem.bodyTransform.eulerAngles.y;
            float y = player.bodyTransform.eulerAngles.y;
            float delta = Mathf.Abs(x-y);

            float z = enem.bodyTransform.InverseTransformPoint(player.bodyTransform.position).z;

            // Hits when the two yaws are 110 to 250 degrees apart, roughly facing each other. For
            // example, enemy 10 and player 200 give delta 190, and |190-180| = 10 passes. Enemy
            // 350 and player 170 give 180, which also passes.
            if (Mathf.Abs(delta - 180) <= 70)
            {
                enem.TakeDamage(player.GetDamageFromImprove() * coefToBiteDamage, player);
            }
            else if(z<=0.5f)
            {
                enem.TakeDamage(player.GetDamageFromImprove() * coefToBiteDamage, player);
            }
        }
        else
            return;

    }

    Enemy CheckEnemyBeside()
    {
        if (enemies.Count == 0)
            return null;

        float dist = Vector3.Distance(player.bodyTransform.position, enemies[0].bodyTransform.position);
        Enemy returnEnemy = enemies[0];
        for (int i=0; i<enemies.Count; i++)
        {
            // The strict less-than keeps the earliest list entry among equally distant enemies.
            if(Vector3.Distance(player.bodyTransform.position, enemies[i].bodyTransform.position)<dist)
            {
                dist = Vector3.Distance(player.bodyTransform.position, enemies[i].bodyTransform.position);
                returnEnemy = enemies[i];
            }
        }

        // An enemy at exactly 4 units or more counts as out of reach.
        if (dist < 4)
            return returnEnemy;
        else
            return null;
        
    }


    public void DeleteEnemy(Enemy enemy)
    {
        enemies.Remove(enemy);
    }

    public void AddEnemy(Enemy enemy)
    {
        enemies.Add(enemy);
    }

    
    void GetValuesFromRS()
    {
        // GetFloat gives 0 for a missing key. A zero factor falls back to 1 below, but a zero
        // cooldown is kept, which allows a bite every time BiteEnemy is called.
        coefToBiteDamage = RemoteSettings.GetFloat("coefToHitDamage");
        timeToNextHit = RemoteSettings.GetFloat("timeToNextHit");

        if (coefToBiteDamage == 0)
            coefToBiteDamage = 1;
    }

    private void OnDestroy()
    {
        // Unsubscribing stops the static Updated event from calling into this destroyed component.
        RemoteSettings.Updated -= GetValuesFromRS;
    }
}

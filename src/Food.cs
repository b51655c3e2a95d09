/*
 * Food is a pickup that rewards whatever enters its trigger and then either moves to a new spot or
 * hides itself. When the player eats it, the DNA reward is scaled by buffs and abilities and added
 * to PlayerPrefs counters, and both the player and enemies regain health. Eating then notifies the
 * AI and game listeners through static delegates. In Scavenger mode, eating can also end the round
 * in a win once the round's DNA counter reaches the target.
 */
using UnityEngine;
using SporeAI;

public class Food : WorldObjectSpawner, IGoalObject {
    public FoodManager.fType FoodType;
    public int AddsDNA;
    public int AddsHP;

    public Food() {
    }


    public void Spawn() {
        // Places the object through the base spawner, using the object's own radius.
        this.SpawnObject(base.gameObject, WorldObjectSpawner.GetObjectRadius(base.gameObject), 1f, 1f);
        // The integer overload of Random.Range excludes its upper bound, so the yaw is a whole
        // number from 0 to 358 degrees.
        base.gameObject.transform.eulerAngles = new Vector3(0f, UnityEngine.Random.Range(0, 359), 0f);
        this.SetRandomMesh();
    }

    public void SetRandomMesh() {
        // This needs FoodManager.Link to be set, which happens in its Awake, and a non-empty mesh
        // array. The exclusive upper bound keeps the index inside the array.
        base.gameObject.GetComponent<MeshFilter>().mesh = FoodManager.Link.poolMeshStandartFood[UnityEngine.Random.Range(0, FoodManager.Link.poolMeshStandartFood.Length)].sharedMesh;
    }

    void OnTriggerEnter(Collider col) 
    {
        // Only the Player, Enemy and Slider tags consume the food. Any other collider returns
        // early and leaves the food where it is.
        if (col != null) {
            Monster monster = null;
            if (col.tag == "Player") {
                Player player = col.GetComponent<Player>();
                // The DNA multiplier is 1 by default, 2 with MulDNA or Double_DNA alone, and 4
                // when both are active (2 + 2).
                int multipleHackCount = 1;
                if (player.Buffs.IsBuffActive(Buffs.BuffsTypes.MulDNA)) {
                    multipleHackCount = 2;
                }
                if (player.Abilities.IsNowUsedAbility(Abilities.eType.Double_DNA)) {
                    if (multipleHackCount > 1) {
                        multipleHackCount += 2;
                    } else {
                        multipleHackCount = 2;
                    }
                }
                // Only Classic adds DNA to the player's stored total at once. The other
                // modes only grow the per-round counter, which OnPlayerWin pays out at the end.
                if (GameMode.Link.GetGameMode() == GameMode.eGameMode.Classic) {
                    player.PlayerData.AddPlayerDNA((AddsDNA * multipleHackCount) + player.Perks.GetBonusForFood());
                    PlayerPrefs.SetInt("Data_GotDNAperRound", PlayerPrefs.GetInt("Data_GotDNAperRound") + ((AddsDNA * multipleHackCount) + player.Perks.GetBonusForFood()));
                    PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + ((AddsDNA * multipleHackCount) + player.Perks.GetBonusForFood()));
                } else if (GameMode.Link.GetGameMode() == GameMode.eGameMode.Scavenger) {
                    // Remains give half DNA in Scavenger through integer division, and the perk
                    // bonus is added after halving. For example, AddsDNA 15 with multiplier 1
                    // gives 15/2 = 7, plus the bonus.
                    int divider = 1;
                    if (FoodType == FoodManager.fType.MonsterRemains) {
                        divider = 2;
                    }
                    PlayerPrefs.SetInt("Data_GotDNAperRound", PlayerPrefs.GetInt("Data_GotDNAperRound") + ((AddsDNA * multipleHackCount) / divider + player.Perks.GetBonusForFood()));
                    PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + ((AddsDNA * multipleHackCount) / divider + player.Perks.GetBonusForFood()));
                    GameInterfaceDelegates.OnDNAUpdated();
                } else {
                    PlayerPrefs.SetInt("Data_GotDNAperRound", PlayerPrefs.GetInt("Data_GotDNAperRound") + ((AddsDNA * multipleHackCount) + player.Perks.GetBonusForFood()));
                    PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + ((AddsDNA * multipleHackCount) + player.Perks.GetBonusForFood()));
                    GameInterfaceDelegates.OnDNAUpdated();
                }
                // The check runs after the counter was raised, so the bite that reaches the target
                // wins at once. The message shows twice the counter because OnPlayerWin pays
                // Scavenger out doubled.
                if (GameMode.Link.GetGameMode() == GameMode.eGameMode.Scavenger && PlayerPrefs.GetInt("Data_GotDNAperRound") >= GameModeManager.Link.ActualNeedMoneyForWinScavengerMode())
                {
                    GameModeManager.Link.OnPlayerWin("你赢了! 你得到了 " + (PlayerPrefs.GetInt("Data_GotDNAperRound") * 2) + " DNA");
                }

                // Remains heal AddsHP plus 3% of max health, and other food heals plus 1%. For
                // example, AddsHP 10 with max 200 heals 16 for remains and 12 otherwise.
                if (FoodType == FoodManager.fType.MonsterRemains) {
                    player.AddHealth(AddsHP + (player.GetMaxHealth() * 0.03f));
                } else {
                    player.AddHealth(AddsHP + (player.GetMaxHealth() * 0.01f));
                }

                AudioManager.Link.playEatSound();
                ParticleSystem effect = EffectsManager.Link.GetEatFoodEffect();
                // The effect goes to the food's x and z at a fixed height of 0.09.
                effect.transform.localPosition = new Vector3(this.transform.localPosition.x, 0.09f, this.transform.localPosition.z);
                effect.Play();
                if (this.FoodType == FoodManager.fType.Standart) {
                    DelegatesManager.OnPlayerEatFood();
                }
                monster = player;
            } else if (col.tag == "Enemy") {
                Enemy enemy = col.GetComponent<Enemy>();
                // Dead enemies don't eat, so the food stays in place for someone else.
                if (enemy.MonsterStatus == Monster.eMonsterStatus.Death) {
                    return;
                }
                if (FoodType == FoodManager.fType.MonsterRemains) {
                    enemy.AddHealth(AddsHP + (enemy.GetMaxHealth() * 0.03f));
                } else {
                    enemy.AddHealth(AddsHP + (enemy.GetMaxHealth() * 0.01f));
                }
                enemy.OnEatFood(col.gameObject);
                monster = enemy;
            } else if (col.tag == "Slider") {
            } else {
                return;
            }
            // Relocation or hiding happens before the notifications, so listeners get food that
            // has already moved or been deactivated.
            RespawnOrHideFood();

            SporeAI.Delegates.OnGoalWasDestroyed(this, null);

            DelegatesManager.OnMonsterEatFood(monster, this);
            // The regeneration event fires only when the eater is still below max health after the
            // heal. Null covers the Slider case.
            if (monster != null && monster.Health < monster.GetMaxHealth()) {
                DelegatesManager.OnMonsterRegenerationHP(monster, AddsHP);
            }
        }
    }

    /// <summary>
    /// Standard food is reused at a new random place. Other kinds are deactivated, which is how
    /// FoodManager's spawn methods find them free again.
    /// </summary>
    void RespawnOrHideFood() {
        if (FoodType == FoodManager.fType.Standart) {
            this.Spawn();
        } else {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// These two methods provide the position and object that IGoalObject requires.
    /// </summary>
    public Vector3 GetPosition()
    {
        return this.transform.position;
    }

    public GameObject GetGameObject()
    {
        return this.gameObject;
    }
    
}

/*
 * An edible creature spawned into the world and moved by the SporeAI controller under standard
 * physics. BaseAwake caches components and builds the motion and animation helpers; SetBaseParams
 * overrides rewards and speeds from an int array; Spawn resets the controller to idle, places the
 * object and turns off collisions with the giant worms. On contact with a Player- or Enemy-tagged
 * collider the eater is healed. A player also gets DNA and round counters, which can end Scavenger
 * mode with a win.
 */
using UnityEngine;
using SporeAI;
using StandartPhysics;

namespace WalkingFood
{
    public class WalkingFood : WorldObjectSpawner, IBehaviourObject, IStandartPhysics
    {
        public GameObject PrefabObject;

        public Handler Handler;

        public int RewardDNA;
        public int RewardHP;

        public StandartPhysics.Motion MotionSystem;
        public Rigidbody rigidBody;
        public CapsuleCollider Collider;
        public Vector3 ColliderRadius;

        public AnimationController AnimationController;

        public float SpeedIdle = 4f;
        public float SpeedRun = 6f;

        private Transform _transform;

        /// <summary>
        /// Must run before Spawn, which uses Handler, rigidBody, Collider and ColliderRadius.
        /// </summary>
        public void BaseAwake()
        {
            rigidBody = GetComponent<Rigidbody>();
            Collider = GetComponent<CapsuleCollider>();
            ColliderRadius = GetObjectRadius(gameObject);
            Handler = GetComponent<Handler>();
            MotionSystem = new StandartPhysics.Motion();
            AnimationController = new AnimationController(gameObject);
            _transform = transform;
        }
        public void BaseStart(){}
        public void BaseUpdate(){}

        /// <summary>
        /// Values are positional and missing ones keep their current values, e.g. {10, 5} sets the
        /// rewards and leaves the speeds at 4 and 6.
        /// </summary>
        public void SetBaseParams(int[] arrayParams)
        {
            if(arrayParams.Length > 0)
            {
                RewardDNA = arrayParams[0];   
            }
            if(arrayParams.Length > 1)
            {
                RewardHP = arrayParams[1];
            }
            if(arrayParams.Length > 2)
            {
                SpeedIdle = arrayParams[2];
            }
            if(arrayParams.Length > 3)
            {
                SpeedRun = arrayParams[3];
            }
        }

        public void Spawn(ISporeAIController controller)
        {
            // The control system and idle behaviour are set and the goal reset before the object
            // is placed.
            Delegates.ChangeBotControllSystem(controller, ControlSystem.StandartPhysics);
            Delegates.ChangeBotBehaviour(controller, Handler.BehaviourType.Idle, null);
            Handler.IdleBehaviourHandler.ResetGoal();
            SpawnObject(gameObject, ColliderRadius, GameConstants.DistanceEnemySpawnRegardingPlayer, 5f);
            // Zeroed after placing so the food does not keep motion from before the respawn.
            rigidBody.velocity = Vector3.zero;
            // The controller is reported as spawned only once placement and reset are done.
            Delegates.Behaviour_OnControllerSpawned(controller);
            IgnoreAllWormsCollider();
        }

        public void IgnoreAllWormsCollider()
        {
            // Turns off collisions between this collider and every worm in the pool.
            foreach(TrapWorm worm in TrapsManager.Link.PoolGigantWorms)
            {
                Physics.IgnoreCollision(Collider, worm.GetCollider());
            }
        }

        public Vector3 GetPosition()
        {
            return transform.position;
        }

        public GameObject GetGameObject()
        {
            return gameObject;
        }

        public Transform GetTransform()
        {
            return _transform;
        }

        public Rigidbody GetRigidbody()
        {
            return rigidBody;
        }

        public IAnimationController GetAnimationController()
        {
            return AnimationController;
        }

        public StandartPhysics.Motion GetMotionSystem()
        {
            return MotionSystem;
        }

        public bool IsBotVisitOnCemetery()
        {
            // Always true for this object.
            return true;
        }


        public bool BaseOnCollisionEnter(Collision other)
        {
            if(other == null)
            {
                // A null collision counts as no contact.
                return false;
            }

            // Slider contact gives no reward but still returns true, the same as Player and Enemy.
            if(other.collider.tag == "Player" || other.collider.tag == "Enemy" || other.collider.tag == "Slider")
            {
                if(other.collider.tag == "Player")
                {
                    Player player = other.collider.GetComponent<Player>();

                    player.AddHealth(RewardHP);
                    // Multiplier rules: 1 by default; 2 with MulDNA or with Double_DNA alone; 4
                    // with both. With RewardDNA 5 and a food perk bonus of 3, both active give
                    // 5*4+3 = 23.
                    int multiplier = 1;

                    if(player.Buffs.IsBuffActive(Buffs.BuffsTypes.MulDNA))
                    {
                        multiplier = 2;
                    }
                    
                    if(player.Abilities.IsNowUsedAbility(Abilities.eType.Double_DNA))
                    {
                        if(multiplier > 1)
                        {
                            // Reached only from 2, so MulDNA together with Double_DNA gives 4.
                            multiplier += 2;
                        }
                        else
                        {
                            multiplier = 2;
                        }
                    }
                    // Only Classic puts DNA into the player's wallet. Every mode adds the same
                    // amount to the round and level counters. The perk bonus is added after
                    // multiplying, so it is never doubled.
                    if(GameMode.Link.GetGameMode() == GameMode.eGameMode.Classic)
                    {
                        player.PlayerData.AddPlayerDNA(RewardDNA * multiplier + player.Perks.GetBonusForFood());
                        PlayerPrefs.SetInt("Data_GotDNAperRound", PlayerPrefs.GetInt("Data_GotDNAperRound") + (RewardDNA * multiplier + player.Perks.GetBonusForFood()));
                        PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + (RewardDNA * multiplier + player.Perks.GetBonusForFood()));
                    }
                    else if(GameMode.Link.GetGameMode() == GameMode.eGameMode.Scavenger)
                    {
                        PlayerPrefs.SetInt("Data_GotDNAperRound", PlayerPrefs.GetInt("Data_GotDNAperRound") + (RewardDNA * multiplier + player.Perks.GetBonusForFood()));
                        PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + (RewardDNA * multiplier + player.Perks.GetBonusForFood()));
                        GameInterfaceDelegates.OnDNAUpdated();
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Data_GotDNAperRound", PlayerPrefs.GetInt("Data_GotDNAperRound") + (RewardDNA * multiplier + player.Perks.GetBonusForFood()));
                        PlayerPrefs.SetInt("Data_AccumDNAforLevel", PlayerPrefs.GetInt("Data_AccumDNAforLevel") + (RewardDNA * multiplier + player.Perks.GetBonusForFood()));
                        GameInterfaceDelegates.OnDNAUpdated();
                    }

                    // Reads the round counter right after it was raised above; the win message
                    // shows twice that total.
                    if(GameMode.Link.GetGameMode() == GameMode.eGameMode.Scavenger && PlayerPrefs.GetInt("Data_GotDNAperRound") >= GameModeManager.Link.ActualNeedMoneyForWinScavengerMode())
                    {
                        GameModeManager.Link.OnPlayerWin("You win! You get " + (PlayerPrefs.GetInt("Data_GotDNAperRound") * 2) + " DNA");
                    }

                    // Checked after AddHealth has run, so the event fires only if health is still
                    // below the maximum.
                    if (player.Health < player.GetMaxHealth())
                    {
                        DelegatesManager.OnMonsterRegenerationHP(player, RewardHP);
                    }

                    // Raised for every eat by the player, in every game mode.
                    DelegatesManager.OnMonsterEatWalkingFood(player, this);
                }
                else if(other.collider.tag == "Enemy")
                {
                    Enemy enemy = other.collider.GetComponent<Enemy>();
                    // An Enemy is healed and its behaviour notified, but it gets no DNA.
                    enemy.AddHealth(RewardHP);
                    Delegates.Behaviour_OnWalkingFoodDeath(enemy);
                    DelegatesManager.OnMonsterEatWalkingFood(enemy, this);
                }
                return true;
            }
            return false;
        }
    }
}

/*
 * Runs a beetle that either trails another beetle in a chain or, with no leader, walks in random
 * directions, turning at random when it hits obstacles. Beetles share a GroupID. When one dies it
 * deactivates and broadcasts its death through SporeAI.Delegates. Each living member of the same
 * group then adds a fixed bonus to its speed, and drops the dead beetle as leader if it was
 * following it. Settings are read from RemoteSettings at start and on every settings update.
 */
using UnityEngine;

namespace WalkingFood
{
    public class Beetle : WalkingFood, ISporeAIController
    {
        /// <summary>
        /// Prefix for the RemoteSettings keys read in HandleRemoteUpdate, e.g.
        /// Beetles_CommonParams.
        /// </summary>
        public static string RS_PrefixType = "Beetles_"; //RemoteSettings param name

        /// <summary>
        /// Количество прибавляемой к скорости Жука при смерти одного из Жуков его группы
        /// </summary>
        private float AmountSpeedForDeathOtherBeetle = 1.5f;

        private Vector3 _ActualDirection = Vector3.zero;
        /// <summary>
        /// The beetle this one trails; null means it wanders freely.
        /// </summary>
        public Beetle FollowedBy;

        /// <summary>
        /// Id группы
        /// </summary>
        public int GroupID = 0;

        /// <summary>
        /// Суммарное увеличение скорости (состоящее из всего что добавлено жуков, смерть которых призошла)
        /// </summary>
        private float SpeedSum = 0;

        void Awake()
        {
            BaseAwake();
        }

        // Use this for initialization
        void Start()
        {
            // Remote values are applied before BaseStart and Spawn run.
            HandleRemoteUpdate();
            BaseStart();
            
            Spawn(this);
        }

        void Update()
        {
            BaseUpdate();
        }

        public void OnDeath()
        {
            EffectsManager.Link.SpawnDeathEffect(GetTransform().position);
            
            // Смерть
            SpeedSum = 0;
            // Deactivating runs OnDisable first, which unsubscribes this beetle, so it does not
            // receive its own death broadcast below.
            gameObject.SetActive(false);

            SporeAI.Delegates.Behaviour_OnBeetleDeath(this);
        }

        public float GetActualSpeed()
        {
            // For example, SpeedIdle 3 after two group deaths at 1.5 each gives 6; OnDeath clears
            // the bonus.
            return SpeedIdle + SpeedSum;
        }

        public float GetBasicSpeed()
        {
            return SpeedIdle;
        }

        public void Move(Vector3 direction)
        {
            if (MotionSystem == null)
            {
                return;
            }

            // Движение друг за другом (если Beetle2 следует за Beetle1, Beetle3 следует за Beetle2)
            if (FollowedBy != null)
            {
                // More than 2 units from the leader, it heads straight for it; within that range
                // it keeps its last direction.
                if (Vector3.Distance(GetTransform().position, FollowedBy.GetTransform().position) > 2f)
                {
                    Vector3 direct = Helper.GenerateDirectionFromPosition(GetTransform().position, FollowedBy.GetTransform().position);
                    SetActualDirection(direct);
                }
                else
                {
                    SetActualDirection(_ActualDirection);
                }
            }   
            else if (_ActualDirection == Vector3.zero)
            {
                // Если время от времени, ходит рандомно в разные стороны, то выбираем рандомное направление
                SetActualDirection(Helper.GetRandomDirection(GetTransform()));
            }
            
            // Если стоит на месте
            if (_ActualDirection.magnitude == 0)
            {
                // Standing still passes 0 in place of the actual speed.
                MotionSystem.Move(new StandartPhysics.MoveParams(this, _ActualDirection, GetBasicSpeed(), 0, AnimationController));
                return;
            }

            MotionSystem.Move(new StandartPhysics.MoveParams(this, _ActualDirection, GetBasicSpeed(), GetActualSpeed(), AnimationController));
        }

        public bool IsCanMove()
        {
            return true;
        }

        public void DecideAboutBehaviour(ISporeAIController controller)
        {
            if (!gameObject.Equals(controller.GetTransform().gameObject))
            {
                return; // Если это не я
            }
        }

        public void OnBeetleDeath(Beetle whoDeath)
        {
            // Deaths in other groups do not affect this beetle.
            if (whoDeath.GroupID != this.GroupID)
            {
                return;
            }

            if (FollowedBy != null && whoDeath != null && FollowedBy.Equals(whoDeath))
            {
                // Losing its leader makes it wander: the next Move keeps the current direction, or
                // picks a random one if that is zero.
                FollowedBy = null;
            }

            // The bonus is added again for each death in the group, so it stacks.
            SpeedSum += AmountSpeedForDeathOtherBeetle;
        }

        public void OnBeetleSpawned(ISporeAIController controller)
        {
            // The spawn event is broadcast for every controller; only this beetle's own spawn is
            // handled.
            if (!controller.Equals(Handler.Controller))
            {
                return;
            }

            if (FollowedBy != null)
            {
                // Offset of 2 units from the leader, using the same helper Move uses to steer
                // toward the leader, here taken from the leader's position toward the world
                // origin.
                Vector3 offsetDirectionToFollowedBy = Helper.GenerateDirectionFromPosition(FollowedBy.GetTransform().position, Vector3.zero) * 2f;

                // With a zero direction and the leader exactly 2 units away, the beetle stands
                // until the leader is more than 2 units off.
                SetActualDirection(Vector3.zero);
                GetTransform().position = FollowedBy.GetTransform().position + offsetDirectionToFollowedBy;
            }

            // The object is activated only after it has been placed.
            controller.GetTransform().gameObject.SetActive(true);
        }

        void OnChangedBotBehaviour(ISporeAIController delegateOwner, SporeAI.Handler.BehaviourType type, IBehaviourObject behObject = null)
        {
            if (!delegateOwner.Equals(Handler.Controller))
            {
                return;
            }

            // Any behaviour change for this beetle resets its idle goal.
            Handler.IdleBehaviourHandler.ResetGoal();
        }

        /// <summary>
        /// Each subscription here is removed in OnDisable, so an inactive beetle receives none of
        /// these events.
        /// </summary>
        void OnEnable()
        {
            SporeAI.Delegates.Behaviour_DetectedEnemyInDetectionZone += DecideAboutBehaviour;
            SporeAI.Delegates.Behaviour_OnEnemyLeftFollowZone += DecideAboutBehaviour;

            SporeAI.Delegates.ChangeBotBehaviour += OnChangedBotBehaviour;

            SporeAI.Delegates.Behaviour_OnBeetleDeath += OnBeetleDeath;
            SporeAI.Delegates.Behaviour_OnControllerSpawned += OnBeetleSpawned;

            RemoteSettings.Updated += HandleRemoteUpdate;
        }

        void OnDisable()
        {
            SporeAI.Delegates.Behaviour_DetectedEnemyInDetectionZone -= DecideAboutBehaviour;
            SporeAI.Delegates.Behaviour_OnEnemyLeftFollowZone -= DecideAboutBehaviour;

            SporeAI.Delegates.ChangeBotBehaviour -= OnChangedBotBehaviour;

            SporeAI.Delegates.Behaviour_OnBeetleDeath -= OnBeetleDeath;
            SporeAI.Delegates.Behaviour_OnControllerSpawned -= OnBeetleSpawned;

            RemoteSettings.Updated -= HandleRemoteUpdate;
        }

        void HandleRemoteUpdate()
        {
            // CommonParams is a string parsed into integers and passed to SetBaseParams.
            int[] baseParams = Helper.ReadDataFromStringToInt(RemoteSettings.GetString(RS_PrefixType + "CommonParams"));
            SetBaseParams(baseParams);

            // The current value is the fallback when the key is absent.
            AmountSpeedForDeathOtherBeetle = RemoteSettings.GetFloat(RS_PrefixType + "AmountSpeedForDeathOtherBeetle", AmountSpeedForDeathOtherBeetle);
        }

        void OnCollisionEnter(Collision other)
        {
            if (other == null)
            {
                return;
            }

            // Смерть
            if (BaseOnCollisionEnter(other))
            {
                // Dying does not return early, so the obstacle check below still runs.
                OnDeath();
            }

            // Смена пути из-за контакта с объектом
            if (other.gameObject.tag == "LevelBorder" || other.gameObject.tag == "Trap_GigantCrab" ||
                other.gameObject.tag == "Decoration" || other.gameObject.tag == "Trap_BuffRock")
            {
                // Hitting a border, a decoration or a trap sends the beetle off in a new random
                // direction.
                SetActualDirection(Helper.GetRandomDirection(GetTransform()));
            }
        }

        public void SetActualDirection(Vector3 dir)
        {
            _ActualDirection = dir;
        }
    }
}

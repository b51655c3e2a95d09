/*
 * Runs a runner that alternates between standing and walking in a random direction, each for a
 * random time, and flees the nearest detected enemy. DecideAboutBehaviour is called through
 * SporeAI detection events. It sets a flee direction and timers, then broadcasts RunAway. Move
 * reads the direction each frame from GetBehaviourDirection, which counts the timers down and
 * broadcasts Idle when fleeing ends. After a flee starts, detection events are ignored for a set
 * time. On death the runner is spawned again.
 */
using UnityEngine;

namespace WalkingFood
{
	public class Runner : WalkingFood, ISporeAIController
	{
		public static string RS_PrefixType = "Runners_"; //RemoteSettings param name
		

		enum eMovementMode
		{
			Walking, Staying
		}

		/// <summary>
		/// Each interval is a {min, max} pair in seconds passed to Random.Range; RemoteSettings can
		/// replace it.
		/// </summary>
		float[] IntervalWalkingTimeInOneDirection = new float[] { 3, 5 };
		float walkingTimer = -1;

		float[] IntervalStayingTime = new float[] { 1, 2 };
		float stayingTimer = -1;

		float[] IntervalRunAwayTime = new float[] { 2, 5 };
		float AfterStartRunAwayIgnoringDecideTime = 5f; //время будет ли бегунок "разглашать" событие обнаружения игроков. Необходимо, чтобы он был не вечно на убегании, а например 5 секунд
		float runAwayTimer = -1;
		/// <summary>
		/// Counted down in Update; while it is above 0, DecideAboutBehaviour returns early.
		/// </summary>
		float ignoringDecideTimer = -1;

		Vector3 _actualDirection;

		/// <summary>
		/// Starting in Staying with stayingTimer at -1, the first idle frame at once picks a
		/// direction and walks for 3 to 5 seconds by default.
		/// </summary>
		eMovementMode _MovementMode = eMovementMode.Staying;


		void Awake()
		{
			BaseAwake();
		}

		// Use this for initialization
		void Start()
		{
			HandleRemoteUpdate();
			BaseStart();
			
			Spawn(this);
		}

		// Update is called once per frame
		void Update()
		{
			BaseUpdate();

			// Если таймер игнорирует обнаружения игроков (при убегании), то таймер идет
			if (ignoringDecideTimer > 0)
			{
				ignoringDecideTimer -= Time.deltaTime;
			}
		}

		public void OnDeath()
		{
			EffectsManager.Link.SpawnDeathEffect(GetTransform().position);
			
			// The runner is not deactivated; Spawn is called again right away.
			Spawn(this);
		}

		public float GetActualSpeed()
		{
            if (Handler.IdleBehaviourHandler.IsIdleBehaviour)
            {
                return SpeedIdle;
            }

            return SpeedRun;
		}

        public float GetBasicSpeed()
        {
            return SpeedIdle;
        }

        public void Move(Vector3 direction)
		{
            if(MotionSystem == null)
            {
                return;
            }

			// The direction comes from the runner's own timers and state, not from the caller.
			_actualDirection = GetBehaviourDirection();
			direction = _actualDirection;

			if(direction.magnitude == 0)
			{
				// Standing still passes 0 in place of the actual speed.
				MotionSystem.Move(new StandartPhysics.MoveParams(this, direction, GetBasicSpeed(), 0, AnimationController));
				return;
			}

			MotionSystem.Move(new StandartPhysics.MoveParams(this, direction, GetBasicSpeed(), GetActualSpeed(), AnimationController));
		}


		private Vector3 GetBehaviourDirection()
		{
			// Если атаки нет, то работаем по обычному расписанию
			if (Handler.IdleBehaviourHandler.IsIdleBehaviour)
			{
				// Дефолтная работа бегунка 
				if (_MovementMode == eMovementMode.Walking)
				{
					// Если таймер условленного времени ходьбы не истек, то продолжаем уходит в сторону
					if (walkingTimer > 0)
					{
						// Timers only count down while Move runs, since GetBehaviourDirection is
						// called from there.
						walkingTimer -= Time.deltaTime;
					}
					// Если да, то начинаем стоять
					else
					{
						_MovementMode = eMovementMode.Staying;
						// A zero direction makes Move pass a speed of 0 until walking resumes.
						_actualDirection = Vector3.zero;

						stayingTimer = Random.Range(IntervalStayingTime[0], IntervalStayingTime[1]);
					}


				}
				else if (_MovementMode == eMovementMode.Staying)
				{
					// Проверяем таймер
					if (stayingTimer > 0)
					{
						stayingTimer -= Time.deltaTime;
					}
					else // Начинаем двигаться
					{
						// A. Выбираем направление и движемся 
						_MovementMode = eMovementMode.Walking;

						// A random horizontal unit vector; e.g. x 0.3 and z -0.4 normalize to
						// (0.6, 0, -0.8).
						_actualDirection = (new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f))).normalized;

						walkingTimer = Random.Range(IntervalWalkingTimeInOneDirection[0], IntervalWalkingTimeInOneDirection[1]);
					}
				}
			}
			else
			{
				if (Handler.RunAwayHandler.IsRunAway())
				{
					if (runAwayTimer > 0)
					{
						runAwayTimer -= Time.deltaTime;
					}
					else
					{
						// The flee direction set in DecideAboutBehaviour is kept, so the runner
						// keeps walking that way for another 3 to 5 seconds by default.
						_MovementMode = eMovementMode.Walking;

						walkingTimer = Random.Range(IntervalWalkingTimeInOneDirection[0], IntervalWalkingTimeInOneDirection[1]);

						// Сбрасываем поведение
						SporeAI.Delegates.ChangeBotBehaviour(this, SporeAI.Handler.BehaviourType.Idle);
					}
				}
			}

			return _actualDirection;
		}

        public bool IsCanMove()
        {
            return true;
        }

        public void DecideAboutBehaviour(ISporeAIController controller)
		{
			// Detection events fire for every controller; only this runner's own are handled.
			if (!gameObject.Equals(controller.GetTransform().gameObject))
			{
				return; // Если это не я
			}

			// Если таймер игнорирует обнаружения игроков (при убегании), то таймер идет. Если таймер закончился
			if (ignoringDecideTimer > 0)
			{
				// While the ignore timer runs, even an empty detection zone does not switch the
				// runner back to Idle.
				return;
			}

			// Если вышел из зоны следования, то действия предыдущие меняем на стоячие дефолтные
			if (Handler.DetectionAreaHandler.DetectedEnemyInArea.EnemiesInDetectedZone.Count < 1)
			{
				SporeAI.Delegates.ChangeBotBehaviour(this, SporeAI.Handler.BehaviourType.Idle);
				return;
			}

			// Если появились в зоне обнаружения или следования, то действия не идти и совсем убегать
			// 2. Ищем ближнего врага
			Monster monster = null;

			// Enemies 999 or more units away are never picked, and then no flee starts.
			float minDistance = 999;
			foreach (Monster enemy in Handler.DetectionAreaHandler.DetectedEnemyInArea.EnemiesInDetectedZone)
			{
				var distance = Vector3.Distance(GetTransform().position, enemy.bodyTransform.position);

				if (distance < minDistance)
				{
					monster = enemy;
					minDistance = distance;
				}
			}

			// Запускаем процесс бегства
			if (monster != null)
			{
				// The direction toward the enemy, negated, points straight away from it.
				_actualDirection = Helper.GenerateDirectionFromPosition(GetTransform().position, monster.GetTransform().position) * -1f;

				runAwayTimer = Random.Range(IntervalRunAwayTime[0], IntervalRunAwayTime[1]);

				// Set together with runAwayTimer; by default the 5 s ignore window is at least as
				// long as the 2 to 5 s flee.
				ignoringDecideTimer = AfterStartRunAwayIgnoringDecideTime;

				SporeAI.Delegates.ChangeBotBehaviour(this, SporeAI.Handler.BehaviourType.RunAway, monster);
			}
		}

		void OnChangedBotBehaviour(ISporeAIController delegateOwner, SporeAI.Handler.BehaviourType type, IBehaviourObject behObject = null)
		{
			if (!delegateOwner.Equals(Handler.Controller))
			{
				return;
			}

			// Any behaviour change for this runner resets its idle goal.
			Handler.IdleBehaviourHandler.ResetGoal();
		}

		void OnEnable()
		{
			SporeAI.Delegates.Behaviour_DetectedEnemyInDetectionZone += DecideAboutBehaviour;
			SporeAI.Delegates.Behaviour_OnEnemyLeftFollowZone += DecideAboutBehaviour;

			SporeAI.Delegates.ChangeBotBehaviour += OnChangedBotBehaviour;

			RemoteSettings.Updated += HandleRemoteUpdate;
		}

		void OnDisable()
		{
			SporeAI.Delegates.Behaviour_DetectedEnemyInDetectionZone -= DecideAboutBehaviour;
			SporeAI.Delegates.Behaviour_OnEnemyLeftFollowZone -= DecideAboutBehaviour;

			SporeAI.Delegates.ChangeBotBehaviour -= OnChangedBotBehaviour;

			RemoteSettings.Updated -= HandleRemoteUpdate;
		}

        void HandleRemoteUpdate()
        {
            int[] baseParams = Helper.ReadDataFromStringToInt(RemoteSettings.GetString(RS_PrefixType + "CommonParams"));
            SetBaseParams(baseParams);


            float[] interval = Helper.ReadDataFromStringToFloat(RemoteSettings.GetString(RS_PrefixType + "IntervalWalkingTimeInOneDireciton"));
            // An interval replaces the current one only if at least two values were parsed;
            // otherwise the old one stays.
            if(interval.Length > 1)
            {
                IntervalWalkingTimeInOneDirection = interval;
            }

            interval = Helper.ReadDataFromStringToFloat(RemoteSettings.GetString(RS_PrefixType + "IntervalStayingTime"));
            if(interval.Length > 1)
            {
                IntervalStayingTime = interval;
            }

            interval = Helper.ReadDataFromStringToFloat(RemoteSettings.GetString(RS_PrefixType + "IntervalRunAwayTime"));
            if (interval.Length > 1)
            {
                IntervalRunAwayTime = interval;
            }

            // The current value is the fallback when the key is absent.
            AfterStartRunAwayIgnoringDecideTime = RemoteSettings.GetFloat(RS_PrefixType + "AfterStartRunAwayIgnoringDecideTime", AfterStartRunAwayIgnoringDecideTime);
        }

        void OnCollisionEnter(Collision other)
		{
			if (other == null)
			{
				return;
			}

			if (BaseOnCollisionEnter(other))
			{
				OnDeath();
			}
		}
    }
}

/*
 * Runs a slider that moves in whatever direction its AI passes to Move. It uses idle speed while
 * idle behaviour is active and run speed otherwise. Detection events make it broadcast RunAway
 * with the nearest enemy, or Idle when the zone is empty. Any behaviour change resets its idle
 * goal. On death it shows the death effect and is spawned again.
 */
using UnityEngine;

namespace WalkingFood
{
	public class Slider : WalkingFood, ISporeAIController
	{
		public static string RS_PrefixType = "Sliders_"; //RemoteSettings param name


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

		public void OnDeath()
		{
			EffectsManager.Link.SpawnDeathEffect(GetTransform().position);
			
			// The slider is not deactivated; Spawn is called again right away.
			Spawn(this);
		}

		// Update is called once per frame
		void Update()
		{
			BaseUpdate();
		}

        void HandleRemoteUpdate()
        {
			int[] baseParams = Helper.ReadDataFromStringToInt(RemoteSettings.GetString(RS_PrefixType + "CommonParams"));
			SetBaseParams(baseParams);
		}

		public float GetActualSpeed()
		{
			// Outside idle behaviour, such as RunAway, it uses SpeedRun.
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

			// The direction is used as passed, and a zero vector still goes with the full actual
			// speed.
			MotionSystem.Move(new StandartPhysics.MoveParams(this, direction, GetBasicSpeed(), GetActualSpeed(), AnimationController));
		}

        public bool IsCanMove()
        {
            return true;
        }
        public void DecideAboutBehaviour(ISporeAIController controller)
		{
			// Detection events fire for every controller; only this slider's own are handled.
			if (!gameObject.Equals(controller.GetTransform().gameObject))
			{
				return; // Если это не я
			}

			// Если вышел из зоны следования, то действия предыдущие меняем на стоячие дефолтные
			if (Handler.DetectionAreaHandler.DetectedEnemyInArea.EnemiesInDetectedZone.Count < 1)
			{
				// An empty detection zone sends it back to Idle.
				SporeAI.Delegates.ChangeBotBehaviour(this, SporeAI.Handler.BehaviourType.Idle);
				return;
			}

			// Если появились в зоне обнаружения или следования, то действия не идти и совсем убегать
			// 2. Ищем ближнего врага
			Monster monster = null;

			// Enemies 999 or more units away are never picked, and then no RunAway is broadcast.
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
				// The nearest enemy is passed as the behaviour object of the RunAway change.
				SporeAI.Delegates.ChangeBotBehaviour(this, SporeAI.Handler.BehaviourType.RunAway, monster);
			}
		}

		void OnChangedBotBehaviour(ISporeAIController delegateOwner, SporeAI.Handler.BehaviourType type, IBehaviourObject behObject = null)
		{
			if (!delegateOwner.Equals(Handler.Controller))
			{
				return;
			}

			// Any behaviour change for this slider resets its idle goal.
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

		void OnCollisionEnter(Collision other)
		{
			if (other == null)
			{
				return;
			}

			// Смерть
			if (BaseOnCollisionEnter(other))
			{
				// BaseOnCollisionEnter decides whether the hit kills; a true result respawns the
				// slider.
				OnDeath();
			}
		}
	}
}

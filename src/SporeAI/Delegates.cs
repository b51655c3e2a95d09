using JetBrains.Annotations;
using UnityEngine;

namespace SporeAI
{
    /// <summary>
    /// Static event hub shared by all bots; each field starts as an empty delegate so invoking it
    /// never hits null, and handlers must filter by the controller passed in.
    /// </summary>
    public class Delegates
    {
        /// <summary>
        /// Срабытывает при уходе цели из зоны преследования
        /// </summary>
        /// <param name="monster">Цель которая уходит из зоны преследования</param>
        public delegate void D_OnEnemyLeftFollowZone(ISporeAIController delegateOwner, Monster whoLeft);
        /// <summary>
        /// Raised by DetectedEnemyInArea when a monster moves beyond the follow radius of the given
        /// controller.
        /// </summary>
        public static D_OnEnemyLeftFollowZone OnMonsterLeftFollowZone = delegate(ISporeAIController controler, Monster monster) {};

        /// <summary>
        /// Вызывается при уничтожении цели (цель - бонус, трап, еда, трупы и т.д.)
        /// </summary>
        /// <param name="goal">Какая цель уничтожена</param>
        /// <param name="forSpecificEnemy"></param>
        public delegate void D_OnGoalWasDestroyed(IGoalObject goal, ISporeAIController forSpecificEnemy = null);
        /// <summary>
        /// forSpecificEnemy defaults to null in the delegate signature, so callers may raise the
        /// event without naming a bot.
        /// </summary>
        public static D_OnGoalWasDestroyed OnGoalWasDestroyed = delegate (IGoalObject goal, ISporeAIController forSpecificEnemy) { };

        /// <summary>
        /// Вызывается когда у бота изменился объект преследования
        /// </summary>
        /// <param name="delegateOwner">Какой бот меняет цель</param>
        /// <param name="purObj">На какой объект меняет</param>
        public delegate void D_OnEnemyChangePursuedObject(ISporeAIController delegateOwner, IBehaviourObject purObj);
        public static D_OnEnemyChangePursuedObject OnEnemyChangePursuedObject = delegate(ISporeAIController delegateOwner, IBehaviourObject purObj) { };

        /// <summary>
        /// Вызывается когда у бота изменяется системы контроля
        /// </summary>
        /// <param name="delegateOwner">Какой бот меняет цель</param>
        /// <param name="purObj">На какой объект меняет</param>
        public delegate void D_OnEnemyChangeControllSystem(ISporeAIController delegateOwner, int CSystemID);
        /// <summary>
        /// CSystemID takes values such as ControlSystem.NavMeshAgent or
        /// ControlSystem.StandartPhysics.
        /// </summary>
        public static D_OnEnemyChangeControllSystem ChangeBotControllSystem = delegate(ISporeAIController delegateOwner, int CSystemID) { };

        /// <summary>
        /// Вызывается когда у бота меняется поведение
        /// </summary>
        /// <param name="delegateOwner">Какой бот меняет цель</param>
        /// <param name="purObj">На какой объект меняет</param>
        public delegate void D_OnEnemyChangeBehaviour(ISporeAIController delegateOwner, Handler.BehaviourType type, IBehaviourObject behObject = null);
        /// <summary>
        /// behObject defaults to null for behaviours such as Idle that need no target.
        /// </summary>
        public static D_OnEnemyChangeBehaviour ChangeBotBehaviour = delegate (ISporeAIController delegateOwner, Handler.BehaviourType type, IBehaviourObject behObject) { };

        public delegate void D_OnlyEnemyParam(ISporeAIController delegateOwner);

        /// <summary>
        /// Вызывается когда цель обнаружена в зоне обнаружения
        /// </summary>
        public delegate void D_Behaviour(ISporeAIController delegateOwner);
        /// <summary>
        /// Raised once per newly added monster in the detection zone, with the controller that
        /// detected it.
        /// </summary>
        public static D_Behaviour Behaviour_DetectedEnemyInDetectionZone = delegate (ISporeAIController delegateOwner)
        {

        };
        /// <summary>
        /// Вызывается когда цель умирает
        /// </summary>
        public static D_Behaviour Behaviour_OnEnemyDeath = delegate (ISporeAIController delegateOwner)
        {

        };
        /// <summary>
        /// Вызывается когда цель уходит из зоны преследования
        /// </summary>
        public static D_Behaviour Behaviour_OnEnemyLeftFollowZone = delegate (ISporeAIController delegateOwner)
        {

        };
        /// <summary>
        /// Вызывается когда еда, за которой бот следил умерла
        /// </summary>
        public static D_Behaviour Behaviour_OnWalkingFoodDeath = delegate (ISporeAIController delegateOwner)
        {

        };
        /// <summary>
        /// Вызывается когда еда, за которой бот следил покинула зону слежения
        /// </summary>
        public static D_Behaviour Behaviour_OnWalkingFoodLeftFollowZone = delegate (ISporeAIController delegateOwner)
        {

        };
        /// <summary>
        /// Вызывается когда бот спавнится
        /// </summary>
        public static D_Behaviour Behaviour_OnControllerSpawned = delegate (ISporeAIController delegateOwner)
        {

        };

        /// <summary>
        /// Beetle death gets its own delegate because it passes the dead beetle rather than a
        /// controller.
        /// </summary>
        public delegate void D_OnBeetleDeath(WalkingFood.Beetle whoDeath);
        public static D_OnBeetleDeath Behaviour_OnBeetleDeath = delegate (WalkingFood.Beetle whoDeath){};
    }
}

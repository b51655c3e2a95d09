/*
 * Keeps, for one AI controller, three lists of monsters seen within 9, 12 and 15 units: the
 * detection, follow and shoot zones. Each report passed to OnEnemyWasDetectedInArea adds the
 * monster to every zone its reported distance fits, at most once per list, and then
 * CheckIsEnemyLeftOneOfTheZone measures every listed monster again by local position and drops
 * those past each radius. Entering the detection zone raises
 * Behaviour_DetectedEnemyInDetectionZone and leaving the follow zone raises
 * OnMonsterLeftFollowZone, both carrying this controller; Enemy.DecideAboutBehaviour reads
 * EnemiesInDetectedZone.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SporeAI
{
    public class DetectedEnemyInArea
    {
        DetectionAreaHandler _detectionHandler;
        private ISporeAIController _controller;

        /// <summary>
        /// Количество радиуса зоны обнаружения
        /// </summary>
        private static float enemyDetectionZoneRadius = 9f;
        /// <summary>
        /// Количество радиуса зоны преследования
        /// </summary>
        private static float enemyFollowZoneRadius = 12f;
        /// <summary>
        /// Количество радиуса зоны стрельбы
        /// </summary>
        private static float shootZoneRadius = 15f;
        
        /// <summary>
        /// Врароги, которые находятся в зоне обнаружения
        /// </summary>
        internal List<Monster> EnemiesInDetectedZone = new List<Monster>();
        /// <summary>
        /// Враги , которые находятся в зоне преследования
        /// </summary>
        private List<Monster> _EnemiesInFollowZone = new List<Monster>();
        /// <summary>
        /// Враги, которые находятся в зоне стрельбы
        /// </summary>
        private List<Monster> _EnemiesInShootZone = new List<Monster>();

        /// <summary>
        /// Caches the controller, so the handler's Handler and Controller must already be set when
        /// this is built.
        /// </summary>
        public DetectedEnemyInArea(DetectionAreaHandler handler)
        {
            _detectionHandler = handler;
            _controller = handler.Handler.Controller;
        }

        /// <summary>
        /// Срабатывает сразу же для всех типов зон как только монстр попадает в одну из них
        /// </summary>
        /// <param name="detectedObject"></param>
        public void OnEnemyWasDetectedInArea(DetectedObject detectedObject)
        {

            // The zones nest, so one report can fill several lists: at distance 8 a monster joins
            // all three, at 13 only the shoot zone.
            if (detectedObject.distance <= enemyDetectionZoneRadius)
            {
                Monster monster = detectedObject.gameObject.GetComponent<Monster>();
                if (monster != null && !Helper.ListHelp.IsHasElementInList(EnemiesInDetectedZone, monster))
                {
                    EnemiesInDetectedZone.Add(monster);
                    OnDetectedEnemyInDetectionZone(monster);
                    // Raised only on first entry and after the list is updated, so listeners
                    // already see the new monster.
                    Delegates.Behaviour_DetectedEnemyInDetectionZone(_controller);
                }
            }
            if (detectedObject.distance <= enemyFollowZoneRadius)
            {
                Monster monster = detectedObject.gameObject.GetComponent<Monster>();
                // Only the follow zone requires the monster to be alive.
                if (!Helper.ListHelp.IsHasElementInList(_EnemiesInFollowZone, monster) && monster != null)
                    if (monster.MonsterStatus == Monster.eMonsterStatus.Alive)
                    {
                        OnDetectedEnemyInFollowZone(monster);
                        _EnemiesInFollowZone.Add(monster);
                    }
            }
            if (detectedObject.distance <= shootZoneRadius)
            {
                Monster monster = detectedObject.gameObject.GetComponent<Monster>();
                if (monster != null && !Helper.ListHelp.IsHasElementInList(_EnemiesInShootZone, monster))
                {
                    OnDetectedEnemyInShootZone(detectedObject.gameObject.GetComponent<Monster>());
                    _EnemiesInShootZone.Add(monster);
                }
            }
            // Within this class exits are checked only here, so a monster that walks away stays
            // listed until the next detection report.
            CheckIsEnemyLeftOneOfTheZone();
        }

        public void CheckIsEnemyLeftOneOfTheZone()
        {
            Vector3 myPos = _controller.GetTransform().localPosition;
            if (EnemiesInDetectedZone.Count > 0)
            {
                // Iterates over a copy so removing from the list inside the loop is allowed.
                foreach (Monster enemy in EnemiesInDetectedZone.ToArray())
                {
                    if (Vector3.Distance(myPos, enemy.bodyTransform.localPosition) > enemyDetectionZoneRadius)
                        EnemiesInDetectedZone.Remove(enemy);
                }
            }

            if (_EnemiesInFollowZone.Count > 0)
            {
                foreach (Monster enemy in _EnemiesInFollowZone.ToArray())
                {
                    if (Vector3.Distance(myPos, enemy.bodyTransform.localPosition) > enemyFollowZoneRadius)
                    {
                        _EnemiesInFollowZone.Remove(enemy);
                        // Only the follow zone reports an exit, after the monster is removed.
                        Delegates.OnMonsterLeftFollowZone(_controller, enemy);
                    }
                        
                }
            }
            if (_EnemiesInShootZone.Count > 0)
            {
                foreach (Monster enemy in _EnemiesInShootZone.ToArray())
                {
                    if (Vector3.Distance(myPos, enemy.bodyTransform.localPosition) > shootZoneRadius)
                        _EnemiesInShootZone.Remove(enemy);
                }
            }
        }
        
        public void OnDetectedEnemyInDetectionZone(Monster monster)
        {
        }

        public void OnDetectedEnemyInFollowZone(Monster monster)
        {
        }

        public void OnDetectedEnemyInShootZone(Monster monster)
        {
        }
    }
}

/*
 * Resolves a contact bite between two monsters from their yaw difference and relative position. It
 * decides who takes damage, scaled by the biter's damage and age coefficient.
 */
using UnityEngine;

public class MonstersFighting : MonoBehaviour
{
  public static void PlayerWithEnemy(Player player, Enemy enemy)
  {
    float y1 = enemy.bodyTransform.eulerAngles.y;
    float y2 = player.bodyTransform.eulerAngles.y;
    float angle = Mathf.Abs(y1 - y2);
    float z = enemy.bodyTransform.InverseTransformPoint(player.bodyTransform.position).z;
    // Near head-on (yaw difference within 70° of 180°) the player is hit anywhere; otherwise only
    // when in front of the enemy. A frozen enemy never bites.
    if (Mathf.Abs(angle - 180f) <= 70f)
    {
      if (enemy.MonsterFreeze == FreezeStatus.StatusType.Freezed)
        return;
      player.TakeDamage(enemy.GetDamageFromImprove() * enemy.GetOlderBotDamageCoef(), enemy);
    }
    else
    {
      if (z < 0f || enemy.MonsterFreeze == FreezeStatus.StatusType.Freezed)
        return;
      player.TakeDamage(enemy.GetDamageFromImprove() * enemy.GetOlderBotDamageCoef(), enemy);
    }
  }

  public static void EnemyWithEnemy(Enemy enemy1, Enemy enemy2)
  {
    float y1 = enemy1.bodyTransform.eulerAngles.y;
    float y2 = enemy2.bodyTransform.eulerAngles.y;
    float angle = Mathf.Abs(y2 - y1);
    float z = enemy1.bodyTransform.InverseTransformPoint(enemy2.bodyTransform.position).z;
    // Head-on within 20° with enemy2 at least 0.5 ahead hurts enemy1; otherwise enemy2 is hurt if
    // it is 0.5 ahead.
    if (Mathf.Abs(angle - 180f) <= 20f && z >= 0.5f)
      enemy1.TakeDamage(enemy2.GetDamageFromImprove() * enemy2.GetOlderBotDamageCoef(), enemy2);
    else
    {
      if (z < 0.5f)
        return;
      enemy2.TakeDamage(enemy1.GetDamageFromImprove() * enemy1.GetOlderBotDamageCoef(), enemy1);
    }
  }
}

/*
 * Starts and stops the particle system on this object, fetched once in Awake.
 */
using UnityEngine;

public class MonsterEatEffect : MonoBehaviour
{
  private ParticleSystem psEffect;

  private void Awake()
  {
    this.psEffect = this.gameObject.GetComponent<ParticleSystem>();
  }

  public void Show()
  {
    this.psEffect.Play();
  }

  public void Hide()
  {
    this.psEffect.Stop();
  }
}

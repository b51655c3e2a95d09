/*
 * Hands out pooled effects round-robin. Each getter returns the next entry of its list and wraps
 * to the first after the last, so with three entries the order is 0, 1, 2, 0. Both lists must be
 * non-empty.
 */
using UnityEngine;
using System.Collections.Generic;


public class EffectsManager : MonoBehaviour
{
    public static EffectsManager Link { get; private set; }

    public List<ParticleSystem> EatFood;
    int _actualEatFoodIndex = 0;

    public List<GameObject> Death;
    int _actualDeathIndex = 0;

    void Awake()
    {
        Link = this;
    }

    public ParticleSystem GetEatFoodEffect()
    {
        if (_actualEatFoodIndex >= EatFood.Count)
        {
            _actualEatFoodIndex = 0;
        }
        _actualEatFoodIndex++;
        return EatFood[_actualEatFoodIndex - 1];
    }

    public GameObject GetDeathEffect()
    {
        if (_actualDeathIndex >= Death.Count)
        {
            _actualDeathIndex = 0;
        }
        _actualDeathIndex++;
        return Death[_actualDeathIndex - 1];
    }


    public void SpawnDeathEffect(Vector3 position)
    {
        GameObject _object = GetDeathEffect();
        _object.transform.localPosition = new Vector3(position.x, 0.79f, position.z);
        _object.SetActive(false);
        // Turning the object off and then on re-enables it even when it is still active from an
        // earlier use.
        _object.SetActive(true);
    }
}

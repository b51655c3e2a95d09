using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trap zone that heals every monster touching it by a share of its max health every
/// _HealTimePeriod seconds.
/// </summary>
public class TrapMonsterHeal : WorldObjectSpawner, ITrap, IGoalObject
{
    public List<Monster> MonstersInZone = new List<Monster>();
    /// <summary>
    /// Fraction of max health per tick; 0.05 on a 200 max-health monster heals 10 per tick.
    /// </summary>
    private float _HealPercentAmount = 0.05f;

    /// <summary>
    /// Время, через которое произойдет лечение
    /// </summary>
    private float _HealTimePeriod = 0.5f;

    /// <summary>
    /// Таймер, считающий когда придет время лечения (пока не достигнет _HealTimePeriod)
    /// </summary>
    private float _HealTimer = 0;

    private CapsuleCollider _Collider;
    internal Vector3 ColliderRadius;
    private Transform _transform;

    void Start()
    {
        _Collider = GetComponent<CapsuleCollider>();
        if (_Collider == null)
        {
            Debug.LogError("Capsule collider not found!");
            return;
        }

        // Monsters are dropped once farther than ColliderRadius.x + 2 from the centre, so this
        // must be set before Update runs.
        ColliderRadius = GetObjectRadius(gameObject);
        _transform = transform;


        LoadRemoteSettings();
        // Subscribed here and removed in OnDestroy.
        RemoteSettings.Updated += LoadRemoteSettings;
    }

    void OnDestroy()
    {
        RemoteSettings.Updated -= LoadRemoteSettings;
    }

    private void LoadRemoteSettings()
    {
        // Values above 1 are clamped to a full heal per tick; negative values pass through
        // unchanged.
        _HealPercentAmount = RemoteSettings.GetFloat("Buffheal_PercentAmount", _HealPercentAmount);
        if (_HealPercentAmount > 1)
        {
            _HealPercentAmount = 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The timer is checked before it is advanced, so the first heal comes one period after the
        // zone first fills.
        if (_HealTimer >= _HealTimePeriod)
        {
            for (int i = 0; i < MonstersInZone.Count; i++)
            {
                Monster monster = MonstersInZone[i];

                // Проверяем не вышел ли монстр из зоны действия. Если вышел - удаляем его из массива 
                if (Vector3.Distance(monster.bodyTransform.position, _transform.position) > ColliderRadius.x + 2)
                {
                    // Removing while indexing forward shifts the next monster into slot i, so i
                    // steps back to heal it this tick too.
                    MonstersInZone.Remove(monster);
                    i--;
                    continue;
                }

                // СНАЧАЛА формируем акутальное значение здоровья. ПОТОМ применяем анимации и спаун иконок
                float amountHealing = monster.GetMaxHealth() * _HealPercentAmount;

                monster.AddHealth(amountHealing);

                // Если монстр битый, то показываем иконку лечения
                if (monster.Health < monster.GetMaxHealth())
                {
                    DelegatesManager.OnMonsterRegenerationHP(monster, Mathf.RoundToInt(amountHealing));
                }
            }

            // Reset to zero rather than subtracting the period, so leftover frame time is dropped
            // and ticks drift slightly late.
            _HealTimer = 0;
        }

        _HealTimer += Time.deltaTime;
    }

    public void Spawn()
    {
        _transform.gameObject.SetActive(true);
        SpawnObject(gameObject, ColliderRadius, 10f, 15f);
    }


    /// <summary>
    /// Событие контакта с Монстром
    /// </summary>
    /// <param name="other"></param>
    void OnCollisionEnter(Collision other)
    {
        if (other.collider.tag == "Player" || other.collider.tag == "Enemy")
        {
            // Добавляем монстра в лист, чтобы начался отсчет HP
            Monster monster = other.collider.GetComponent<Monster>();
            if (monster == null)
            {
                return;
            }

            // The list is scanned by hand so repeated contacts never add the same monster twice.
            bool isContainThis = false;
            for (int i = 0; i < MonstersInZone.Count; i++)
            {
                if (MonstersInZone[i] == monster)
                {
                    isContainThis = true;
                }
            }

            if (!isContainThis)
            {
                MonstersInZone.Add(monster);
            }

            // Активируем эффект анимации на Монстре 
            GameObject healEffect = Helper.GetChildObjectWithTag(monster.bodyTransform, "HealEffect");
            if (healEffect != null)
            {
                healEffect.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Событие УХОДА Монстра из зоны лечения
    /// </summary>
    /// <param name="other"></param>
    void OnCollisionExit(Collision other)
    {
        if (other.collider.tag == "Player" || other.collider.tag == "Enemy")
        {
            Monster monster = other.collider.GetComponent<Monster>();
            if (monster == null)
            {
                return;
            }

            // Убираем монстра из массива
            MonstersInZone.Remove(monster);

            // Деактивируем эффект анимации на Монстре 
            GameObject healEffect = Helper.GetChildObjectWithTag(monster.bodyTransform, "HealEffect");
            if (healEffect != null)
            {
                healEffect.SetActive(false);
            }
        }
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }
}

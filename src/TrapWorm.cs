/*
 * Catches a monster that touches the worm, pulls it in and holds it to be eaten. In the Ready
 * state, a Player- or Enemy-tagged monster that touches it is frozen, marked PreDeath and shown
 * the hypnosis icon, and collision between the two is switched off. Update then pulls the monster
 * toward the worm each frame. Within 0.5 units the worm switches to Eating and starts the eat
 * animations. OnFinishEatAnimation turns collision back on and returns the worm to Ready; Update
 * also calls it if the monster is gone or leaves PreDeath during Hypnosis.
 */
using UnityEngine;

public class TrapWorm : WorldObjectSpawner, ITrap
{
    /// <summary>
    /// Ready accepts a new catch, Hypnosis pulls the caught monster in, and Eating waits for
    /// OnFinishEatAnimation.
    /// </summary>
    public enum eWormStatus
    {
        Ready, Hypnosis, Eating
    }

    /// <summary>
    /// Index of this worm, compared in Spawn with the worm count for the current game mode.
    /// </summary>
    public int Id;

    private Transform _transform;
    private CapsuleCollider _Collider;
    private Vector3 _ColliderRadius;
    private Animator Animator;
    public Sprite HypnosisIcon;
    public TrapWorm.eWormStatus WormStatus = TrapWorm.eWormStatus.Ready;
    private Monster _catchMonster = null;

	void Awake()
    {
        Animator = GetComponent<Animator>();
        _transform = transform;
	}

   
    void Start()
    {
        _Collider = GetComponent<CapsuleCollider>();
        if (_Collider == null)
        {
            Debug.LogError("Capsule collider not found!");
            return;
        }

        _ColliderRadius = GetObjectRadius(gameObject);
        
        WormStatus = TrapWorm.eWormStatus.Ready;
    }

    public void Spawn()
    {
        // Worms whose Id is not below the mode's count stay unspawned; with a count of 2, only Ids
        // 0 and 1 appear.
        if (Id >= GameConstants.GameMode_CountWorms(GameMode.Link.GetGameMode()))
        {
            return;
        }

        _transform.gameObject.SetActive(true);
        SpawnObject(gameObject, _ColliderRadius, 10f, 10f);
    }

    void OnCollisionEnter(Collision other)
    {
        // Only one monster is held at a time, so contacts during Hypnosis or Eating are ignored.
        if (WormStatus != eWormStatus.Ready)
        {
            return;
        }

        if (other.collider.tag == "Player" || other.collider.tag == "Enemy")
        {
            Monster monster = other.gameObject.GetComponent<Monster>();
            if (monster == null)
            {
                return;
            }

            // Lets the two colliders pass through each other while the monster is pulled in;
            // OnFinishEatAnimation switches collision back on.
            Physics.IgnoreCollision(other.collider, _Collider);

            // Замораживаем на долгое время, т.к. потом на состоянии "Поедание" (потом вызовется метод, который
            // позволит продолжить работу)
            monster.Freeze(float.MaxValue);
            
            _catchMonster = monster;
            _catchMonster.MonsterStatus = Monster.eMonsterStatus.PreDeath;
            _catchMonster.StatusBar.ShowIcon(HypnosisIcon);
            WormStatus = eWormStatus.Hypnosis;

            if (monster is Player)
            {
                AudioManager.Link.playWormKill();
            }
        }
    }

	// Update is called once per frame
    void Update()
    {
        if (WormStatus == eWormStatus.Hypnosis)
        {
            // Ends the catch if the monster was destroyed or its status was changed away from
            // PreDeath.
            if (_catchMonster == null || _catchMonster.MonsterStatus != Monster.eMonsterStatus.PreDeath)
            {
                OnFinishEatAnimation();
            }
        }

        if (_catchMonster == null || WormStatus == TrapWorm.eWormStatus.Ready)
        {
            return;
        }

        if (_catchMonster.MonsterStatus != Monster.eMonsterStatus.PreDeath)
        {
            return;
        }

        if (_catchMonster.tag == "Player" || _catchMonster.tag == "Enemy")
        {
            float distance = Vector3.Distance(_transform.position, _catchMonster.bodyTransform.position);
            
            // Если долетели, то пора поедать...
            if (distance < 0.5f && WormStatus != TrapWorm.eWormStatus.Eating)
            {
                // Runs once per catch: after this the state is Eating, so neither branch runs
                // again until OnFinishEatAnimation resets the worm to Ready.
                WormStatus = TrapWorm.eWormStatus.Eating;
                
                _catchMonster.animationController.ResetAnimation();
                Animator.SetTrigger("Eat");
                _catchMonster.animationController.DeathFromWorm();
            }

            // ... иначе тянем его к себе
            else if(WormStatus == eWormStatus.Hypnosis)
            {
                // Монстр "гипнотизируется" и приближается к ловушке
                Vector3 targetPos = new Vector3(transform.position.x, _catchMonster.bodyTransform.position.y, transform.position.z);
                // The target keeps the monster's own height, so the pull is horizontal only.
                Vector3 dir = (targetPos - _catchMonster.bodyTransform.position).normalized;

                _catchMonster.Move(dir);
                
            }
        }
    }

    public void OnFinishEatAnimation()
    {
        if (_catchMonster != null)
        {
            // Passing false re-enables the collision that was switched off on contact.
            Physics.IgnoreCollision(_catchMonster.GetComponent<Collider>(), _Collider, false);
        }

        WormStatus = TrapWorm.eWormStatus.Ready;
        _catchMonster = null;
    }

    public CapsuleCollider GetCollider()
    {
        return _Collider;
    }
}

/*
 * A rolling hazard that drifts in a random direction, spins, and kills monsters and walking food
 * it hits. It turns to a new random direction when it bounces off a level border or the giant
 * crab. Player and enemy deaths go through DelegatesManager.OnMonsterDeath with this object as the
 * damage reason, whose texts the two getters supply.
 */
using UnityEngine;

public class TrapDeathBall : WorldObjectSpawner, ITrap, IDamageReason
{
    /// <summary>
    /// Направление движения
    /// </summary>
    public Vector3 _Direction;

    private Transform _Transform;
    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    private int _crutchCount = 0;

    private int _Speed = 8;
    private int _RotateSpeed = 90;

    // Use this for initialization
    void Start()
    {
        // Must be set before Spawn, which passes _Transform to Helper.GetRandomDirection.
        _Transform = this.transform;
        Spawn();
    }

    // Update is called once per frame
    void Update()
    {
        // The lerp target is always one direction step ahead, so each frame covers deltaTime times
        // 8 of that step; at 60 fps that is about 0.13 of _Direction, or roughly 8 times its
        // length per second.
        _Transform.localPosition = Vector3.Lerp(_Transform.localPosition, new Vector3(_Transform.localPosition.x + _Direction.x, _Transform.localPosition.y, _Transform.localPosition.z + _Direction.z), Time.deltaTime * _Speed);
        // Spins 90 degrees per second about each axis.
        transform.Rotate(new Vector3(-Time.deltaTime * _RotateSpeed, -Time.deltaTime * _RotateSpeed, -Time.deltaTime * _RotateSpeed));
    }

    public void Spawn()
    {
        this.transform.gameObject.SetActive(true);
        _Direction = Helper.GetRandomDirection(_Transform);
    }

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "LevelBorder" || coll.gameObject.tag == "Trap_GigantCrab")
        {
            _Direction = Helper.GetRandomDirection(_Transform);
        }

        if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Enemy")
        {
            // Deaths are reported only while the game status is Game, so contact on other screens
            // is harmless.
            if (GameManager.Link.GetGameStatus() == GameManager.eGameStatus.Game)
            {
                var monster = coll.gameObject.GetComponent<Monster>();
                DelegatesManager.OnMonsterDeath(monster, this);
            }
        }

        if (coll.gameObject.tag == "Slider")
        {
	        var slider = coll.gameObject.GetComponent<WalkingFood.Slider>();
	        slider.OnDeath();
        }
        if (coll.gameObject.tag == "Runner")
        {
	        var runner = coll.gameObject.GetComponent<WalkingFood.Runner>();
	        runner.OnDeath();
        }
        if (coll.gameObject.tag == "Beetle")
        {
	        var beetle = coll.gameObject.GetComponent<WalkingFood.Beetle>();
	        beetle.OnDeath();
        }
    }

    public string GetDamageReason()
    {
        return "Spike garbage has killed you!";
    }

    public string GetDamagerName()
    {
        return "Spike Garbage";
    }
}

/// <summary>
/// Animation hooks for a monster: movement, earth jumps, attack, worm death and reset.
/// </summary>
public interface IMonsterAnimation
{
    void Move(float speed, bool status);

    void JumpInEarth();

    void JumpOfEarth();

    void Attack();

    void DeathFromWorm();
    
    void ResetAnimation();
}

/// <summary>
/// A trap that can be told to spawn.
/// </summary>
public interface ITrap 
{
    void Spawn();    
}

/// <summary>
/// Gives two strings for a damage event: its reason and the damager's name.
/// </summary>
public interface IDamageReason 
{
    string GetDamageReason();
    string GetDamagerName();
}

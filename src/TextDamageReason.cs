/// <summary>
/// Carries a fixed reason text and a damager name, defaulting to "Unknown", and returns each
/// unchanged through IDamageReason.
/// </summary>
public class TextDamageReason : IDamageReason
{
    private string _reason;
    private string _name;

    public TextDamageReason(string reason, string name = "Unknown")
    {
        _reason = reason;
        _name = name;
    }

    public string GetDamagerName()
    {
        return _name;
    }

    public string GetDamageReason()
    {
        return _reason;
    }
}

/// <summary>
/// A minimal menu: implementers provide Show and Hide.
/// </summary>
public interface IMenu
{
	void Show();
	void Hide();
}

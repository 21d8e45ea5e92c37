/// <summary>
/// A panel that can be shown and hidden; onComplete runs when the call is made.
/// </summary>
public interface IShowable
{
	void Show(System.Action onComplete = null);
	void Hide(System.Action onComplete = null);
}

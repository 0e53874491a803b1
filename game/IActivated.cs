/// <summary>
/// Contract for objects that can be switched on with Activate and off with DeActivate.
/// </summary>
public interface IActivated
{
	void Activate();

	void DeActivate();
	
}

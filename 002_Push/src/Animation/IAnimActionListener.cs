/*
 * Callback that receives the name of an animation action when it finishes.
 */
namespace Push.Animation
{
	public interface IAnimActionListener
	{
	    void OnActionFinished(string lastAction);
	}
}

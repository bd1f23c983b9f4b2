/*
 * Per-frame update and late-update hooks that take the elapsed time.
 */
namespace Push.App
{
	public interface IGameUpdateable 
	{
	    void GameUpdate(float deltaTime);
	    
        void GameLateUpdate(float deltaTime);
	}
}

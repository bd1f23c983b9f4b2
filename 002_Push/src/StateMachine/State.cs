using UnityEngine;

namespace Push.StateMachine
{
	/// <summary>
	/// Description of IState.
	/// </summary>
	public interface State 
	{
		// StateMachine methods
		
		bool OnInit();
	    
		bool OnDeinit();
	    
		// Lifecycle
		
		void OnAttach();
	    
		void OnDettach();
		
		// Time cycle related
	    
		void OnEnter();
	    
		void OnExit();
		
	    void OnPause();

	    void OnResume();
		
		// Update Cycle
		void OnUpdate(float deltaTime);
	}
}

/*
 * Runs setup for the listed components from one place. In its Awake, every InitAwake runs in array
 * order, then every GUIController.Init. In Start, every InitStart runs. All return values are
 * ignored.
 */
using UnityEngine;

public class ComponentInitializer : MonoBehaviour
{
    public InitializedMonoBehaviour[] Components;
    public GUIController[] GuiControllers;

	// Use this for initialization
	void Awake ()
	{
	    foreach (var component in Components)
	    {
	        component.InitAwake();
	    }
        foreach (var guiController in GuiControllers)
        {
            guiController.Init();
        }
    }
	
	void Start () {
        foreach (var component in Components)
        {
            component.InitStart();
        }
    }
}

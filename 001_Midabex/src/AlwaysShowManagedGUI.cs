/*
 * Managed screen keyed by its object's name; showing activates the object, and hiding does
 * nothing, so once shown it stays active.
 */
using UnityEngine;

public class AlwaysShowManagedGUI : IManagedGUI
{
    public override string Name { get { return name; } }
    public override void OnShow()
    {
        gameObject.SetActive(true);
    }

    public override void OnHide()
    {
    }
}

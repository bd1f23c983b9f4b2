/*
 * Base for components that ComponentInitializer sets up; both virtual steps succeed by default.
 */
using UnityEngine;
using Midabex.Util;

public class InitializedMonoBehaviour : MonoBehaviour
{
    public virtual bool InitAwake()
    {
        return true;
    }

    public virtual bool InitStart()
    {
        return true;
    }


    /// <summary>
    /// Returns false and destroys this component with a warning naming the field and the object
    /// when value is null.
    /// </summary>
    protected bool CheckCampo(object value, string nombre)
    {
        if (value != null) return true;
        this.DestroyComponent("No has asignado el " + nombre + " en " + name + ".");
        return false;
    }

}

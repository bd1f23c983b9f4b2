/// <summary>
/// Controlador de un elemento de la interfaz, que se inicializa con Init
/// </summary>
public class GUIController : InitializedMonoBehaviour
{
    public virtual bool Init()
    {
        return true;
    }
}

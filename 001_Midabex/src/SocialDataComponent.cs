using UnityEngine;
using Soomla.Profile;


/// <summary>
/// Componente que sirve para unificar cosas en posteos de red social. Indica la red social a la que hay que referirse con todo
/// </summary>
public class SocialDataComponent : MonoBehaviour {

	//--------------------------------------------------- ENUMERADOS AUXILIARES -------------------------------------

	/// <summary>
	/// Las redes sociales utilizadas por el componente
	/// </summary>
	public enum SocialProvider { Twitter, Facebook }
	//--------------------------------------------------------------------------------------------------------------
	


	//------------------ ATRIBUTOS MANEJABLES DESDE EL INSPECTOR --------------------------------------
	[Tooltip("Red social en la que se publicará.")]
    public SocialProvider Provider = SocialProvider.Twitter;
	//--------------------------------------------------------------------------------------------------
	

	//---------------------------------- METODOS MONOBEHAVIOUR -----------------------------------------------
    /// <summary>
    /// Convierte mi enum en el de soomla
    /// </summary>
    public Provider SoomlaProvider
    {
	    get
	    {
	        switch (Provider)
	        {
                case SocialProvider.Facebook:
	                return Soomla.Profile.Provider.FACEBOOK;
                case SocialProvider.Twitter:
	                return Soomla.Profile.Provider.TWITTER;
                default:
	                return null;
	        }
	    }
	}    

	//--------------------------------------------------------------------------------------------------------

}

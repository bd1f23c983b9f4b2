using UnityEngine;
using Object = UnityEngine.Object;

namespace Midabex.Util
{
	public class OnlyInIOS : MonoBehaviour
	{
		public bool alsoInEditor;
		// Use this for initialization

		private void Start ()
		{
			#if UNITY_EDITOR
			if (!alsoInEditor)
				Destroy(gameObject);
			#elif !UNITY_IOS
			Destroy(gameObject);
			#endif
		}
	}
}

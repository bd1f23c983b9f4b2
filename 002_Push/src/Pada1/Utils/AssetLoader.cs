using UnityEngine;

namespace Pada1.Utils
{
	/// <summary>
	/// Loads the game assets by path (Resources folder, path without extension).
	/// </summary>
	public static class AssetLoader
	{
		public static T LoadAsset<T>(string path) where T : Object
		{
			return Resources.Load<T>(path);
		}

		public static void UnloadAsset(Object asset)
		{
			Resources.UnloadAsset(asset);
		}
	}
}

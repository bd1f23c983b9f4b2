// Stand-in for the Google Play Games plugin for Unity (saved state service, not rebuilt): the contracts and the helper
// that the plugin's own files kept in the game implement and call.
using System;

namespace GooglePlayGames.BasicApi
{
    public interface OnStateLoadedListener
    {
    }

    public interface AppStateClient
    {
        void LoadState(int slot, OnStateLoadedListener listener);
        void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    // The kept files import this namespace; the game saves no game through the plugin.
    public interface ISavedGameClient
    {
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class Misc
    {
        public static T CheckNotNull<T>(T value)
        {
            if (value == null) throw new ArgumentNullException();
            return value;
        }
    }
}

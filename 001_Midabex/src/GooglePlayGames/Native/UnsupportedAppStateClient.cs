/*
 * Fulfils the AppStateClient contract where saved state is unsupported: the constructor stores a
 * message, and every load or update call throws NotImplementedException carrying it, without ever
 * calling the listener.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;
using System;

namespace GooglePlayGames.Native {
    internal class UnsupportedAppStateClient : AppStateClient {
        private readonly string mMessage;

        internal UnsupportedAppStateClient(string message) {
            mMessage = Misc.CheckNotNull(message);
        }

        public void LoadState(int slot, OnStateLoadedListener listener) {
            throw new NotImplementedException(mMessage);
        }

        public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener) {
            throw new NotImplementedException(mMessage);
        }
    }
}

/*
 * Process-wide wrapper around Unity's Social API on the Google Play Games platform, created
 * eagerly as a static singleton. Authenticate activates the Play Games platform and signs in. It
 * refuses to start while already signed in or while a sign-in is pending, and on success it stores
 * two PlayerPrefs flags. Leaderboard and achievement calls do nothing until Authenticated is true,
 * and they only log the outcome of their requests.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GameCenterManager {
	private bool _authenticating = false;

    private static GameCenterManager _instance = new GameCenterManager();
    public static GameCenterManager Instance { get { return _instance; } }

    public bool Authenticated {
		get {
			return Social.Active.localUser != null && Social.Active.localUser.authenticated;
		}
	}
	
	public bool Authenticating {
		get {
			return _authenticating;
		}
	}
	
	public bool DontLoginOnStartup {
		get { return PlayerPrefs.GetInt("DontGameCenter", 0) != 0; }
		set { PlayerPrefs.SetInt("DontGameCenter", value ? 1 : 0); }
	}
	
	public bool HasLoggedBefore {
		get { return PlayerPrefs.GetInt("GCLoggedBefore", 0) != 0; }
		private set { PlayerPrefs.SetInt("GCLoggedBefore", value ? 1 : 0); }
	}
	
	public void Authenticate() {
		if(Authenticated || _authenticating) {			
			Debug.LogWarning("GameCenterManager:: Llamada a Authenticate cuando un login anterior estaba en proceso.");
			return;
		}
		
		_authenticating = true;

        PlayGamesPlatform.Activate();
        // The pending flag is cleared on success and failure alike. Only success clears
        // DontLoginOnStartup and sets HasLoggedBefore, so a failed attempt leaves both stored
        // flags unchanged.
        Social.localUser.Authenticate((bool success) => {
            _authenticating = false;            
            if(success) {
                DontLoginOnStartup = false;
                HasLoggedBefore = true;
            }
        });
	}

    public void SignOut() {
        PlayGamesPlatform.Instance.SignOut();
    }
	
	public void ShowLeaderboardUI() {
		if(!Authenticated) {
			return;
		}
		
		Social.ShowLeaderboardUI();
	}
	
	public void ShowAchievementsUI() {
		if(!Authenticated) {
			return;
		}
		
		Social.ShowAchievementsUI();
	}
	
	public void PostScoreToLeaderboard(long score, string leaderboard) {
		if(!Authenticated) {
			return;
		}

        Social.ReportScore(score, leaderboard, (bool success) => {
        if (success) {
			Debug.Log("Registrada puntuación " + score + ".");
		} else {
			Debug.Log("Error al registrar la puntuación " + score + ".");
		}
		});
	}
	
	public void UnlockAchievement(string id) {
        if (!Authenticated) {
            return;
        }

        // A progress of 100 reports the achievement as fully unlocked.
        Social.ReportProgress(id, 100.0f, (bool exito) => {
			if(exito) {
				Debug.Log("Logro desbloqueado en el Game Center.");
			} else {
				Debug.Log("Error al intentar desbloquear el logro.");
			}
		});
	}
}

/*
 * Holds the deserialized contest data, and shows the contest's in-game message when the next
 * mission is the contest's configuration, optionally only at one chosen difficulty.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContestInfo {
    public string ConfigurationName;
    public string MenuMessage;
    public string GameMessage;
}
public class CanvasContestFinalController : GUIController {
    public Text TextInfo;
    /// <summary>
    /// When true, the message shows only if the current difficulty equals Difficulty.
    /// </summary>
    public bool OnlyInDifficulty;
    public EnmDificultad Difficulty;
    public override bool Init() {
        return base.Init() && CheckCampo(TextInfo, "TextInfo");
    }

	public void ShowContestInfo() {
	    var gameMgr = GameMgr.Instance;
	    if(gameMgr.ContestInfo != null && gameMgr.ContestInfo.ConfigurationName == gameMgr.NextMissionConfiguration.name) {
            if(!OnlyInDifficulty || Difficulty == gameMgr.Dificultad) {
                TextInfo.text = gameMgr.ContestInfo.GameMessage;
                GUIManager.Instance.SetCurrentGUI(gameObject);
            }
	    }
	}
}

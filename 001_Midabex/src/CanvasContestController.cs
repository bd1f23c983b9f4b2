/*
 * Shows the contest menu message once per contest configuration. On Init, and whenever GameMgr
 * reports new contest info, it checks the configuration's name against the one recorded as already
 * shown. Only if they differ does it display the message, make this canvas the current GUI and
 * record the name.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using Midabex.Configuration;
using UnityEngine.UI;

public class CanvasContestController : GUIController {
    public Text TextInfo;

    public override bool Init() {
        ShowContestInfo();
        GameMgr.Instance.ContestInfoUpdated += GameMgrOnContestInfoUpdated;
        return base.Init() && CheckCampo(TextInfo, "TextInfo");
    }

    void OnDestroy() {
        GameMgr.Instance.ContestInfoUpdated -= GameMgrOnContestInfoUpdated;
    }

    void GameMgrOnContestInfoUpdated(object sender, EventArgs eventArgs) {
        ShowContestInfo();
    }

    void ShowContestInfo() {
        var gameMgr = GameMgr.Instance;
        if(gameMgr.ContestInfo != null && gameMgr.ContestInfoShown != gameMgr.ContestInfo.ConfigurationName) {
            TextInfo.text = gameMgr.ContestInfo.MenuMessage;
            gameMgr.ContestInfoShown = gameMgr.ContestInfo.ConfigurationName;
            GUIManager.Instance.SetCurrentGUI(gameObject);
        }
    }
}

/*
 * Loading screen canvas that shows a random loading tip, starts the message text animation and,
 * after two seconds, asks GameMgr to load the "Game" scene.
 */
using System;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;
using Midabex.Configuration;
using Midabex.Model;
using SmartLocalization;

using Object = UnityEngine.Object;
// Controla un canvas a modo de pantalla de carga
public class LoadScreenController : GUIController {
    public Text TextConsejo;
    public TextAnimator MessageTextAnimator;

    public override bool Init() {
        return base.Init() && CheckCampo(TextConsejo, "TextConsejo") && CheckCampo(MessageTextAnimator, "MessageTextAnimator");
    }

    void Start() {
        TextConsejo.text = LanguageManager.Instance.GetRandomFraseDeCarga();
        MessageTextAnimator.enabled = true;
        // Invoke calls DeferredStartGame by name, so renaming that method breaks the delayed load.
        Invoke("DeferredStartGame", 2.0f);
    }

    void DeferredStartGame() {
        GameMgr.Instance.LoadScene("Game");
    }
}

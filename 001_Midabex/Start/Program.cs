using UnityEngine;

// Unity's part: the first scene, "Splash", is loaded and the engine runs until the game moves on to the menu.
SplashScene.Load();
bool menu = EngineLoop.RunUntil(() => Application.loadedLevelName == GameMgr.SCENE_MENU, 3000);
Debug.Log(menu ? "Scene " + GameMgr.SCENE_MENU + " loaded at " + Time.time + " s, signed in: " + GameCenterManager.Instance.Authenticated
    : "The splash never moved on");
return menu ? 0 : 1;

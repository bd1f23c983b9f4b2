/*
 * Checks GameMgr.Instance every frame and, once it reports Initialized, asks it to load the Menu
 * scene.
 */
using UnityEngine;

public class SplashScreenController : MonoBehaviour
{

    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
        if (GameMgr.Instance.Initialized)
        {
            GameMgr.Instance.LoadScene("Menu");
        }
    }
}

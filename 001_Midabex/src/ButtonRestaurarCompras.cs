using UnityEngine;
using UnityEngine.UI;
using Midabex.Store;

public class ButtonRestaurarCompras : MonoBehaviour
{
    void OnEnable()
    {
        GameMgr gameMgr=GameMgr.Instance;
        gameMgr.StoreController.OnSyncItemsWithStoreFinished += OnSyncItemsWithStoreFinished;
    }
    void OnDisable()
    {
        if(GameMgr.Instance != null) {
            GameMgr gameMgr = GameMgr.Instance;
            gameMgr.StoreController.OnSyncItemsWithStoreFinished -= OnSyncItemsWithStoreFinished;
        }
    }

    public void onRestaurarCompras() {
        if(GameMgr.Instance.StoreController.syncItemsWithStore()) {
            GetComponent<Button>().interactable = false;
            // Como bloqueamos el botón para no hacer el proceso entero varias veces debemos restaurar el botón en el evento de fin.
        }
        else {
            // Todos los items ya están sincronizados.
        }
    }

    public void OnSyncItemsWithStoreFinished(bool success) {
        Debug.Log("ButtonRestaurarCompras: OnSyncItemsWithStoreFinished() habilitamos el botón.");
        GetComponent<Button>().interactable = true;
    }
}

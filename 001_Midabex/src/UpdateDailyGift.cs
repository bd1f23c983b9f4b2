/*
 * On Start, records today's daily gift for the character tied to the next milestone, if such a
 * character exists and today is not already marked. It then shows the daily gift canvas with the
 * new day count. A count of 7 is marked but not shown. If GUIManager is not ready, the day is
 * still marked but the player is not told.
 */
using Midabex.Configuration;
using Midabex.Store;
using Midabex.Util;
using UnityEngine;

public class UpdateDailyGift : MonoBehaviour {

    public CanvasDailyGiftController canvasController;

    #region Awake
    void Awake() {
        if(!canvasController) {
            GameObjectChecker.DestroyComponent(this, "No has especificado el CanvasDailyGiftController en " + name + ".");
        }

    }
    #endregion

    #region Start
    
    void Start() {

        GameMilestone milestone = GameMgr.Instance.Milestone;
        // The gift character belongs to the milestone after the current one.
        milestone = milestone + 1;
        PersonajeConfiguration personaje = GameMgr.Instance.GameConfiguration.Personajes.getByMilestone(milestone);
        if(personaje!= null) {
            int milestoneOffset = GameMgr.Instance.MilestoneOffset;
            var storeController = MidabexStoreController.Instance;
            if(!storeController.getDailyGiftProgress(milestone, milestoneOffset)) {
                // The count before marking, plus one, is today's day number: 2 days already marked
                // gives day 3.
                int dailyGiftDay = storeController.getDailyGiftProgressCount(milestone);
                dailyGiftDay++;
                storeController.markDailyGift(milestone, milestoneOffset);
                if(Debug.isDebugBuild) {
                    Debug.Log("Daily gift actualizado. Llevamos " + dailyGiftDay + " dias esta semana.");
                }
                if(GUIManager.Instance == null) {
                    Debug.LogError("¡¡No pude notificar al usuario que ha logrado el daily gift porque el GUI aún no está preparado!!");
                    return;
                }
                if(dailyGiftDay!=7) {
                    canvasController.SetDiasJugados(dailyGiftDay);
                    canvasController.SetPersonaje(personaje);
                    GUIManager.Instance.SetCurrentGUI(canvasController.gameObject);
                }


            }
            
        }
    }

    #endregion
}

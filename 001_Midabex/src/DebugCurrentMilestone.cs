/*
 * Debug label showing the current milestone with its offset, and which character, if any, the next
 * milestone gives away; it is written once in Start and never refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugCurrentMilestone : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	    Text textField = gameObject.GetComponentInChildren<Text>();
        if (textField != null)
        {
            var gameMgr = GameMgr.Instance;
            // With Milestone 3 and offset 2 the first line reads "Último: 3 + 2".
            string text = "Último: " + gameMgr.Milestone + " + " + gameMgr.MilestoneOffset + "\n";
            var character = gameMgr.GameConfiguration.Personajes.getByMilestone(gameMgr.Milestone + 1);
            if (character == null)
            {
                text += "Sin personaje regalado";
            }
            else
            {
                text += "Regalando " + (string)character.Nombre;
            }

            textField.text = text;
        }
    }
}

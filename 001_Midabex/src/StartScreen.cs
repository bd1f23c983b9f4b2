/*
 * Fades the image to black after a delay. Start turns both durations into absolute times. Between
 * those times, each frame sets red, green and blue to the current red minus deltaTime/timeToBlack.
 * For example, a timeToBlack of 0.5 dims by 2 per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartScreen : MonoBehaviour
{
	
	public float timeShowing = 1f;
	public float timeToBlack = .5f;
    private float multiplyer;
	public Image image;

	// Use this for initialization
	void Start () 
	{
        multiplyer = 1f / timeToBlack;
		timeShowing += Time.time;
        timeToBlack += timeShowing;
	}

	// Update is called once per frame
	void Update () {
		if( Time.time >= timeShowing )
		{
			if(Time.time < timeToBlack)
			{
			    float f = Time.deltaTime * multiplyer;
				Color c = image.color;
                f = c.r - f;
				if (f < 0)
                    f = 0;
			    c.b = f;
                c.g = f;
                c.r = f;
                image.color = c;
			}    
		}

	}
}

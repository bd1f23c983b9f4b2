using UnityEngine;

public class CommentComponent : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
	    Destroy(this);
	}
}

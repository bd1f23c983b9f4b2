using UnityEngine;

public class CerrarInfo : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void CloseInfo()
	{
		this.gameObject.SetActive(false);
	}
}

using UnityEngine;
using UnityEngine.UI;

public class InfoController : MonoBehaviour {

	public Text _title;
	public Text _cost;
	public Text _desc;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

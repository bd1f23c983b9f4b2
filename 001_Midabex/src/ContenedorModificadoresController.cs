using UnityEngine;

public class ContenedorModificadoresController : MonoBehaviour {
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}

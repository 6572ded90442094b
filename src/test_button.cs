using UnityEngine;
/// <summary>
/// test
/// </summary>
[System.Serializable]
public class test_button : MonoBehaviour {

	public AstarPath comp;

	// Use this for initialization
	public virtual void Start(){

		comp = (AstarPath)gameObject.GetComponent(typeof(AstarPath));
	}

	// Update is called once per frame
	public virtual void Update () {
	
	}

	/// <summary>
	/// Rescans the A* graph on the object when the button is pressed.
	/// </summary>
	public virtual void OnGUI () {
		if (GUI.Button(new Rect(100,50,95,35),"Open")){

			comp.Scan ();
		}
	}
}

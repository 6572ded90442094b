using UnityEngine;

[System.Serializable]
public class show_adfuri : MonoBehaviour {

	/// <summary>
	/// Has no behavior beyond logging pause and resume.
	/// </summary>
	GameObject adf_manager_obj;

	// Use this for initialization
	public virtual void Start () {
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}

	public virtual void hide_adfuri_from_menu(){

	}

	public virtual void OnApplicationPause(bool pause){
		Debug.Log("OnApplicationPause in show adfuri");
		if(pause){
			Debug.Log("show ad pause");
		}
		else{
			Debug.Log("show ad restart");
		}
	}
}

/*
 * Test controller. On Start it loads every sprite in the Resources folder "terrain_rep" and adds
 * five copies of the map entry prefab under contents_map. Each lordevan_click writes the given
 * text and moves image_1_obj on to the next loaded sprite.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ugui_test_cont : MonoBehaviour {
	public Text text_obj;
	public Image image_1_obj;
	public Image image_2_obj;
	public GameObject contents_map;
	public GameObject entry_map_prefab;

	private int sprite_num;
	public UnityScript.Lang.Array _sprite;

	public virtual void Start () {

		// The sprites are loaded once here and indexed by lordevan_click.
		_sprite = new UnityScript.Lang.Array(Resources.LoadAll("terrain_rep", typeof(Sprite)));
		GameObject entry = (GameObject) GameObject.Instantiate (entry_map_prefab, contents_map.transform.position, Quaternion.identity);
		// With worldPositionStays set to false, each copy keeps its prefab layout relative to the
		// container instead of its world position.
		entry.transform.SetParent ( contents_map.transform, false );

		entry = (GameObject) GameObject.Instantiate (entry_map_prefab, contents_map.transform.position, Quaternion.identity);
		entry.transform.SetParent ( contents_map.transform, false );

		entry = (GameObject) GameObject.Instantiate (entry_map_prefab, contents_map.transform.position, Quaternion.identity);
		entry.transform.SetParent ( contents_map.transform, false );

		entry = (GameObject) GameObject.Instantiate (entry_map_prefab, contents_map.transform.position, Quaternion.identity);
		entry.transform.SetParent ( contents_map.transform, false );

		entry = (GameObject) GameObject.Instantiate (entry_map_prefab, contents_map.transform.position, Quaternion.identity);
		entry.transform.SetParent ( contents_map.transform, false );

	}

	public virtual void Update () {
	}

	public virtual void lordevan_click (string p_str){
		Debug.Log ("button clicked" + p_str );
		text_obj.text = p_str;
		// Increments before indexing, so the first click shows sprite 1, not 0; it wraps to 0 at
		// the end of the array.
		sprite_num = (sprite_num + 1) % _sprite.length;
		image_1_obj.sprite = (Sprite) (_sprite [sprite_num] );
	}


}

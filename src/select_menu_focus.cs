/*
 * Highlights a menu item green while the scroll bar value lies in this item's band, and then sets
 * FmStatManager.current_fm_file_path to file_name plus ".fhd"; otherwise the item is blue. Start
 * looks up the scene object named "Scroll Bar", which must exist. GetDefaultPath builds a
 * per-platform base folder.
 */
using UnityEngine;

[System.Serializable]
public class select_menu_focus : MonoBehaviour {

    private UISlicedSprite sliced_sprite_comp;

    private GameObject slider_obj;
    private UIScrollBar slider_comp;

    [System.NonSerialized]
    public static int item_max_index = 10;

    public string file_name;
    public int item_index;


	// Use this for initialization
	public virtual void Start () {

        slider_obj = GameObject.Find("Scroll Bar");
        slider_comp = (UIScrollBar)slider_obj.GetComponent(typeof(UIScrollBar));
        sliced_sprite_comp = (UISlicedSprite)this.gameObject.GetComponent(typeof(UISlicedSprite));
        sliced_sprite_comp.color = Color.green;
	}
	
	// Update is called once per frame
	public virtual void Update () {

        // Each band has width 1/item_max_index and ends at item_index/item_max_index. With 10
        // items, item 3 matches values from 0.2 to 0.3. Both ends are inclusive, so at exactly 0.2
        // items 2 and 3 both match.
        if (slider_comp.scrollValue >= (float)1 / item_max_index * (item_index - 1) && slider_comp.scrollValue <= (float)1 / item_max_index * item_index) {
            FmStatManager.current_fm_file_path = this.file_name + ".fhd";
            sliced_sprite_comp.color = Color.green;
        }else
            sliced_sprite_comp.color = Color.blue;
	}



    public virtual string GetDefaultPath() {

        string path = Application.dataPath;
        string sp = "/";

        // The OS X editor uses a Documents folder beside the data folder. Players on Windows and
        // Linux use the folder above the data folder, and the OS X player goes up two levels.
        if (Application.platform == RuntimePlatform.OSXEditor) {
            path = path.Substring(0, path.LastIndexOf(sp)) + sp + "Documents/";
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer) {//delete [/test.app/]
            path = path.Substring(0, path.LastIndexOf(sp));
            path = path.Substring(0, path.LastIndexOf(sp)) + sp;
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer) {

            sp = "\\";
            path = path.Replace("/", "\\");
            path = path.Substring(0, path.LastIndexOf(sp)) + sp;
        }
        else if (Application.platform == RuntimePlatform.LinuxPlayer) {
            path = path.Substring(0, path.LastIndexOf(sp)) + sp;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            // On iPhone the last 5 characters are cut, the path goes up one folder, and "/Raw" is
            // appended.
            path = Application.dataPath.Substring(0,
                Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf("/"));
            path = path + "/Raw" + sp;
        }
        else if (Application.platform == RuntimePlatform.Android) {
            path = Application.persistentDataPath + sp;
        }
        else {
            Debug.LogError("You are not using a supported platform");
            Application.Quit();
        }

        return path;

    }
}

/*
 * Floating damage number: spawn_damage_ind instantiates the prefab under the HUD parent and calls
 * set_damage_info, then each LateUpdate projects the world point through the main camera into the
 * HUD camera, drifts the text upward and fades it until alpha reaches zero and the object is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class damage_ind : MonoBehaviour {

public Color color = new Color(0.8f, 0.8f, 0, 1);
public float scroll = 0.05f;
public float duration = 1.5f;
public float alpha;
public Vector3 target_pos = new Vector3(10, 10, 10);
public Camera MainCamera;
public Camera HudCamera;
public Text damage_text;

	public virtual void Start () {
		MainCamera = TargetService.Instance.main_camera;
		HudCamera = TargetService.Instance.hud_camera;
		alpha = 1;
		// Start runs after set_damage_info, so this jitters the hit point; one random value on all
		// three axes shifts it along a diagonal by up to 0.5.
		var rand = Random.Range(-0.5f, 0.5f);
		target_pos += new Vector3(rand, rand, rand);
	}
	
	public virtual void LateUpdate () {
		manage_pos();
		if (alpha > 0) {
			Vector3 text_pos = damage_text.transform.localPosition;
			text_pos.y = damage_text.transform.localPosition.y + scroll * Time.deltaTime;
			damage_text.transform.localPosition = text_pos;
			// With duration 1.5, alpha drops by 1/1.5 per second and reaches zero after about 1.5
			// seconds.
			alpha -= Time.deltaTime / duration;
			Color text_color = damage_text.color;
			text_color.a = alpha;
			damage_text.color = text_color;
		} else {
			Destroy(gameObject);
		}
	}
	
	public virtual void manage_pos () {
		Vector3 screenPos = MainCamera.WorldToViewportPoint(target_pos);
		screenPos.x = Mathf.Clamp01(screenPos.x);
		screenPos.y = Mathf.Clamp01(screenPos.y);
		// Behind the camera (negative z), the smaller of x and y is set to 5000, pushing the
		// marker off the HUD; for example x 0.2, y 0.7 sets x to 5000.
		if (screenPos.z < 0) {
			if (screenPos.x < screenPos.y) screenPos.x = 5000;
			else screenPos.y = 5000;
		}
		screenPos = HudCamera.ViewportToWorldPoint(screenPos);
		transform.localPosition = screenPos;
	}

	public virtual void set_damage_info (Vector3 p_pos, string p_text, bool p_head) {
		target_pos = p_pos;
		damage_text.text = p_text;
		// Non-head hits turn white; head hits keep the color the text already has.
		if (!p_head) damage_text.color = Color.white;
	}

	public static void spawn_damage_ind (Vector3 p_pos, int p_damage, bool p_head) {
		GameObject damage_ind_obj = (GameObject)Instantiate(TargetService.Instance.prefab_damage_ind, Vector3.zero, Quaternion.identity);
		damage_ind_obj.transform.parent = TargetService.Instance.damage_ind_parent.transform;
		damage_ind ind_comp = damage_ind_obj.GetComponent<damage_ind>();
		ind_comp.set_damage_info(p_pos, p_damage.ToString(), p_head);
	}
}

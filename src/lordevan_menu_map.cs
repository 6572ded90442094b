/*
 * Runs the mission map menu. On Awake it registers itself as the static SP and loads saved data.
 * On Start it puts a mission icon above each matching enemy_spawn location and fills the status
 * bar labels. Icons are matched to locations by location_id through get_location_obj, and
 * open_mission_pop shows the popup for a given rank.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class lordevan_menu_map : MonoBehaviour
{
	public virtual void Awake()
	{
		// Unity runs Awake before any Start, so other scripts can reach SP from their Start.
		lordevan_menu_map.SP = this;
		// Runs before Start, so DataController values are loaded when set_status_bar_info reads
		// them.
		DataController.load_all_data();
	}

	public virtual void Start()
	{
		Debug.Log("start map");
		// Found once here; get_location_obj searches only this cached array.
		this.location_objs = GameObject.FindGameObjectsWithTag("enemy_spawn");
		int[] disp_missions_array = LordevanDataManager.get_disp_missions_array(5);
		for (int i = 0; i < disp_missions_array.Length; i++)
		{
			// Mission ranks (from 1) past the end of GAME_STAGES are skipped and get no icon.
			if (disp_missions_array[i] <= GameParams.GAME_STAGES.Length)
			{
				GameObject icon_obj = (GameObject)UnityEngine.Object.Instantiate(this.prefab_mission_icon, new Vector3(0f, 0f, 0f), Quaternion.identity);
				// mission_point.mission_stage is read only after this message has been sent.
				icon_obj.SendMessage("set_mission_icon_info", disp_missions_array[i]);
				lordevan_mission_point mission_point = (lordevan_mission_point)icon_obj.GetComponent(typeof(lordevan_mission_point));
				GameObject location_obj = this.get_location_obj(mission_point.mission_stage.location_id);
				if (location_obj != null)
				{
					lordevan_location_point location_point = (lordevan_location_point)location_obj.GetComponent(typeof(lordevan_location_point));
					if (location_point != null && location_point.location_id == mission_point.mission_stage.location_id)
					{
						// The icon copies the location's local position, with z set to 0, y raised
						// by 35 and scale reset to 1. A location at (120, 40, 5) puts the icon at
						// (120, 75, 0).
						icon_obj.transform.parent = this.map_all_obj.transform;
						icon_obj.transform.localPosition = location_obj.transform.localPosition;
						Vector3 v = icon_obj.transform.localPosition;
						v.z = 0f;
						icon_obj.transform.localPosition = v;
						Vector3 v2 = icon_obj.transform.localPosition;
						v2.y = icon_obj.transform.localPosition.y + 35f;
						icon_obj.transform.localPosition = v2;
						icon_obj.transform.localScale = new Vector3(1f, 1f, 1f);
					}
				}
			}
		}
		// These Text components must be fetched before set_status_bar_info writes to them.
		this.label_player_rank_comp = (Text)this.label_player_rank_obj.GetComponent(typeof(Text));
		this.label_player_name_comp = (Text)this.label_player_name_obj.GetComponent(typeof(Text));
		this.label_zombie_kills_comp = (Text)this.label_zombie_kills_obj.GetComponent(typeof(Text));
		this.set_status_bar_info();
	}

	public virtual void Update()
	{
	}

	public virtual void lordevan_button_pressed()
	{
		Debug.Log("button pressed");
	}

	public virtual void open_mission_pop(int p_rank)
	{
		Debug.Log("open_mission_pop");
		this.mission_pop_obj.SetActive(true);
		this.mission_pop_obj.SendMessage("set_mission_info", p_rank);
	}

	/// <summary>
	/// A linear scan that returns the first tagged object with this location_id. It returns null
	/// when nothing matches or the array is empty.
	/// </summary>
	public virtual GameObject get_location_obj(int p_location_id)
	{
		for (int i = 0; i < this.location_objs.Length; i++)
		{
			lordevan_location_point location_point = (lordevan_location_point)this.location_objs[i].GetComponent(typeof(lordevan_location_point));
			if (location_point != null && location_point.location_id == p_location_id)
			{
				return this.location_objs[i];
			}
		}
		return null;
	}

	public virtual void set_status_bar_info()
	{
		this.label_player_rank_comp.text = LordevanDataManager.player_rank.ToString();
		this.label_zombie_kills_comp.text = DataController.data_total_zombies.ToString();
		// If the stored name comes back empty, "Player" is written back through WriteEnc, shown,
		// and PlayerPrefs is saved.
		this.label_player_name_comp.text = DataController.road_string("PlayerName", "Player");
		if (this.label_player_name_comp.text == string.Empty)
		{
			MonoSingleton<ZDatabase>.instance.WriteEnc("PlayerName", "Player");
			this.label_player_name_comp.text = "Player";
			PlayerPrefs.Save();
		}
	}

	public GameObject mission_pop_obj;

	public GameObject prefab_mission_icon;

	public GameObject map_all_obj;

	public GameObject label_player_rank_obj;

	private Text label_player_rank_comp;

	public GameObject label_player_name_obj;

	private Text label_player_name_comp;

	public GameObject label_zombie_kills_obj;

	private Text label_zombie_kills_comp;

	private GameObject[] location_objs;

	[NonSerialized]
	public static lordevan_menu_map SP;
}

/*
 * Shows a stage entry looked up by name through GameParams. goto_stage starts that stage only
 * while the entry sits near x = 0 and hf_menu_controller confirms stamina, setting the game mode
 * and loading the loading scene 0.4 seconds later.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class game_stage : MonoBehaviour
{
	public GameObject name_obj;

	public GameObject sprite_obj;

	public Image sprite_image_obj;

	private GameStage item;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}


	public virtual void set_stage_info(string item_name)
	{
		item = GameParams.GetGameStage(item_name);
		if (item != null)
		{
		  ((UILabel)name_obj.GetComponent(typeof(UILabel))).text = item.show_name;
		  sprite_image_obj.sprite = (Sprite)Resources.Load(item.sprite, typeof(Sprite));
		}
	}

	public virtual IEnumerator goto_stage()
	{
		// Only x in [-0.5, 0.5) proceeds; x = 0.2 passes, 0.5 does not.
		if (!(transform.position.x < -0.5f))
		{
			if (!(transform.position.x >= 0.5f))
			{
				hf_menu_controller menu = (hf_menu_controller)FindObjectOfType(typeof(hf_menu_controller));
				if (!menu.check_stamina())
				{
					menu.StartCoroutine(menu.goto_buy_stamina());
					yield break;
				}
				LordevanGameMode.SetGemeMode(1, item);
				yield return new WaitForSeconds(0.4f);
				Application.LoadLevel("loading");
			}
		}
	}
}

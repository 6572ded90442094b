/*
 * Shows the racing item the player currently holds and applies it when used. Other code reaches
 * the button through the static SP and hands it an item with set_item_sprite. Using the item, by
 * the L key or a call to use_racing_item, sends a message to the player or to the static game
 * object for that item, then empties the slot and hides the button.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class hf_racing_item_button : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to this object's own component, so other code can reach the button without
	/// holding a reference.
	/// </summary>
	[NonSerialized]
	public static hf_racing_item_button SP;

	public GameObject item_sprite_obj;

	private UISprite item_sprite_comp;

	public int current_racing_item;

	public hf_racing_item_button()
	{
		// -1 marks an empty slot; every method tests for it.
		current_racing_item = -1;
	}

	public virtual void Awake()
	{
		SP = (hf_racing_item_button)gameObject.GetComponent(typeof(hf_racing_item_button));
		item_sprite_comp = (UISprite)item_sprite_obj.GetComponent(typeof(UISprite));
		current_racing_item = -1;
	}

	public virtual void Start()
	{
		// Hidden until an item arrives; Unity does not run Update on an inactive object, so the L
		// key only acts while an item is held.
		gameObject.SetActive(false);
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.L))
		{
			use_racing_item();
		}
	}

	public virtual void set_item_sprite(int p_item)
	{
		// A second item picked up while one is held is dropped, not swapped in.
		if (current_racing_item != -1)
		{
			return;
		}
		current_racing_item = p_item;
		gameObject.SetActive(true);
		// A value outside 0 to 4 is still stored and shows the button, but the sprite keeps its
		// previous name.
		if (p_item == 0)
		{
			item_sprite_comp.spriteName = "item_000";
		}
		else if (p_item == 1)
		{
			item_sprite_comp.spriteName = "item_001";
		}
		else if (p_item == 2)
		{
			item_sprite_comp.spriteName = "item_002";
		}
		else if (p_item == 3)
		{
			item_sprite_comp.spriteName = "item_003";
		}
		else if (p_item == 4)
		{
			item_sprite_comp.spriteName = "item_004";
		}
	}

	public virtual void use_racing_item()
	{
		if (current_racing_item == -1)
		{
			return;
		}
		Debug.Log("Use Racing Item");
		if (current_racing_item == 0)
		{
			lordevan_mine_controller.player_obj.SendMessage("ButtonReload", SendMessageOptions.DontRequireReceiver);
		}
		else if (current_racing_item == 1)
		{
			lordevan_mine_controller.player_obj.SendMessage("play_item_sound", SendMessageOptions.DontRequireReceiver);
			lordevan_mine_controller.static_go.SendMessage("get_item_coin", 10, SendMessageOptions.DontRequireReceiver);
		}
		else if (current_racing_item == 2)
		{
			lordevan_mine_controller.player_obj.SendMessage("play_item_sound", SendMessageOptions.DontRequireReceiver);
			lordevan_mine_controller.player_obj.SendMessage("Cure", 100, SendMessageOptions.DontRequireReceiver);
		}
		else if (current_racing_item == 3)
		{
			lordevan_mine_controller.player_obj.SendMessage("boost_speed", SendMessageOptions.DontRequireReceiver);
		}
		else if (current_racing_item == 4)
		{
			lordevan_mine_controller.static_go.SendMessage("send_mine", SendMessageOptions.DontRequireReceiver);
		}
		// Emptying the slot before hiding lets set_item_sprite accept the next pickup.
		current_racing_item = -1;
		gameObject.SetActive(false);
	}
}

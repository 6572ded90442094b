/*
 * Sells stamina for gems at 100 per point, either one point or a refill to the cap of 10. A
 * purchase changes the static values in LordevanDataManager and DataController, saves each through
 * ZDatabase.WriteEnc, then refreshes the labels and UI_stamina. Start caches the three UILabel
 * components that refresh_stamina_ui writes to, so it must run first.
 */
using System;
using UnityEngine;

[Serializable]
public class hf_buy_stamina_controller : MonoBehaviour
{
	public GameObject full_stamina_price_label_obj;

	private UILabel full_stamina_price_label_comp;

	public GameObject left_minutes_label_obj;

	private UILabel left_minutes_label_comp;

	public GameObject stamina_obj;

	public GameObject gold_label_obj;

	private UILabel gold_label_comp;

	public virtual void Awake()
	{
		// Loading in Awake puts the saved values in place before Start calls refresh_stamina_ui.
		DataController.load_all_data();
		stamina_obj = GameObject.Find("UI_stamina");
	}

	public virtual void Start()
	{
		full_stamina_price_label_comp = (UILabel)full_stamina_price_label_obj.GetComponent(typeof(UILabel));
		left_minutes_label_comp = (UILabel)left_minutes_label_obj.GetComponent(typeof(UILabel));
		gold_label_comp = (UILabel)gold_label_obj.GetComponent(typeof(UILabel));
		refresh_stamina_ui();
	}

	public virtual void Update()
	{
	}

	public virtual void buy_1_stamina()
	{
		Debug.Log("buy_1_stamina");
		// At or above 10 nothing is bought and no sound plays.
		if (DataController.data_stamina >= 10)
		{
			Debug.Log("Stamina is Full!!");
			return;
		}
		if (LordevanDataManager.data_total_gems < 100)
		{
			Debug.Log("You dont have enough gold (100G)");
			gameObject.SendMessage("play_se_alert", SendMessageOptions.DontRequireReceiver);
			return;
		}
		gameObject.SendMessage("play_se_purchase", SendMessageOptions.DontRequireReceiver);
		LordevanDataManager.data_total_gems -= 100;
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_total_gems", LordevanDataManager.data_total_gems);
		DataController.data_stamina++;
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_stamina", DataController.data_stamina);
		refresh_stamina_ui();
	}

	public virtual void buy_full_stamina()
	{
		Debug.Log("buy_full_stamina");
		if (DataController.data_stamina >= 10)
		{
			Debug.Log("Stamina is Full!!(in buy full)");
			return;
		}
		// Only missing points are charged: at 7 stamina, 3 are missing and the refill costs 300
		// gems.
		int elapsed = 10 - DataController.data_stamina;
		if (LordevanDataManager.data_total_gems < 100 * elapsed)
		{
			Debug.Log("You dont have enough gold (1000*" + elapsed.ToString() + "G)");
			gameObject.SendMessage("play_se_alert", SendMessageOptions.DontRequireReceiver);
			return;
		}
		gameObject.SendMessage("play_se_purchase", SendMessageOptions.DontRequireReceiver);
		LordevanDataManager.data_total_gems -= 100 * elapsed;
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_total_gems", LordevanDataManager.data_total_gems);
		DataController.data_stamina = 10;
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_stamina", DataController.data_stamina);
		refresh_stamina_ui();
	}

	public virtual void refresh_stamina_ui()
	{
		if (stamina_obj)
			stamina_obj.SendMessage("refresh_stamina", SendMessageOptions.DontRequireReceiver);
		// Integer division runs before Floor: at 7 stamina, 450 * 3 / 60 = 22, so 22 minutes
		// shows.
		left_minutes_label_comp.text = Mathf.Floor((float)(450 * (10 - DataController.data_stamina) / 60)).ToString() + " minutes left until the stamina recovery  ";
		// Same price rule as buy_full_stamina: 100 gems per missing point.
		full_stamina_price_label_comp.text = ((10 - DataController.data_stamina) * 100).ToString() + "G";
		gold_label_comp.text = LordevanDataManager.data_total_gems.ToString();
	}
}

/*
 * Regenerates stamina over real time: one point per 450 s since a timestamp kept in PlayerPrefs as
 * a string of DateTime ticks, with the total capped at 10. Stamina is checked in Start, every 10 s
 * in Update, and when the app resumes. On pause or quit the timestamp is saved, but a stored one
 * is kept. When points are added, the new total goes to ZDatabase, and either the buy-stamina UI
 * or the stamina gauge is told to refresh.
 */
using System;
using UnityEngine;

[System.Serializable]
public class hf_stamina_time_manager : MonoBehaviour
{
	private GameObject stamina_gauge_obj;
	/// <summary>
	/// Seconds between regeneration checks while running.
	/// </summary>
	private float stamina_check_interval;
	private float stamina_check_time;
	private GameObject buy_stamina_obj;
	public hf_stamina_time_manager()
	{
		this.stamina_check_interval = 10f;
	}
	public virtual void Awake()
	{
		// Find returns null if UI_stamina is not in the scene; the refresh below then skips it.
		this.stamina_gauge_obj = GameObject.Find("UI_stamina");
	}
	public virtual void Start()
	{
		this.buy_stamina_obj = GameObject.Find("UI_buyStamina");
		Debug.Log("stamina manager start");
		this.check_stamina_time();
		// Start checks at once and then restarts the countdown.
		this.stamina_check_time = this.stamina_check_interval;
	}
	public virtual void Update()
	{
		if (this.stamina_check_time <= 0)
		{
			this.check_stamina_time();
			this.stamina_check_time = this.stamina_check_interval;
		}
		else
		{
			// The countdown uses frame time, so checks come about every interval and not on exact
			// boundaries.
			this.stamina_check_time -= Time.deltaTime;
		}
	}
	public virtual void OnApplicationPause(bool pause)
	{
		Debug.Log("OnApplicationPause in stamina manager");
		if (pause)
		{
			Debug.Log("stamina manager pause");
			this.save_stamina_time();
		}
		else
		{
			Debug.Log("stamina manager restart");
			this.check_stamina_time();
		}
	}
	public virtual void OnApplicationQuit()
	{
		Debug.Log("stamina manager application quit");
		this.save_stamina_time();
	}
	/// <summary>
	/// Stores local DateTime ticks as a string, because PlayerPrefs has no long type. A time already
	/// stored is kept, so the time toward the next point is not lost.
	/// </summary>
	public virtual void save_stamina_time()
	{
		long now_ticks = DateTime.Now.Ticks;
		string stored_ticks = PlayerPrefs.GetString("data_stamina_time", now_ticks.ToString());
		PlayerPrefs.SetString("data_stamina_time", stored_ticks);
		PlayerPrefs.Save();
		Debug.Log("Save stamina time : " + stored_ticks);
	}
	public virtual void check_stamina_time()
	{
		Debug.Log("check_stamina_time");
		// An empty string means no timestamp has been stored yet.
		string stored_ticks = PlayerPrefs.GetString("data_stamina_time", string.Empty);
		long saved_ticks = 0;
		if (stored_ticks != string.Empty)
		{
			saved_ticks = Convert.ToInt64(stored_ticks);
			print(new DateTime(saved_ticks));
		}
		else
		{
			// The first run only records the current time; no stamina is given.
			long first_ticks = DateTime.Now.Ticks;
			PlayerPrefs.SetString("data_stamina_time", first_ticks.ToString());
			PlayerPrefs.Save();
			return;
		}
		long now_ticks = DateTime.Now.Ticks;
		// A tick is 100 ns, so 10,000,000 ticks make one second; the long division drops partial
		// seconds.
		long diff_seconds = (now_ticks - saved_ticks) / 10000000;
		Debug.Log("diff time : " + diff_seconds.ToString());
		// Integer division already rounds down; 1000 s gives 2 points.
		int add_stamina = (int)Mathf.Floor(diff_seconds / 450);
		Debug.Log("add_stamina : " + add_stamina.ToString());
		if (add_stamina > 0)
		{
			Debug.Log("Add stamina !!");
			// With stamina already at 10 the total stays at 10, but the timestamp below still
			// moves on, so the extra time is not saved up.
			DataController.data_stamina = Mathf.Min(10, DataController.data_stamina + add_stamina);
			MonoSingleton<ZDatabase>.instance.WriteEnc("data_stamina", DataController.data_stamina);
			// The timestamp moves on by the points given, so the remainder is kept: 800 s gives 1
			// stamina and the leftover 350 s counts toward the next.
			long updated_ticks = saved_ticks + add_stamina * 450 * 10000000L;
			PlayerPrefs.SetString("data_stamina_time", updated_ticks.ToString());
			PlayerPrefs.Save();
			// Only one UI is told: the buy screen if it exists, otherwise the stamina gauge.
			if (this.buy_stamina_obj)
			{
				this.buy_stamina_obj.SendMessage("refresh_stamina_ui", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				if (this.stamina_gauge_obj)
				{
					this.stamina_gauge_obj.SendMessage("refresh_stamina_with_data", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}

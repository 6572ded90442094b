/*
 * Shows the stamina count from DataController.data_stamina, both as a number on a UILabel and as
 * gauge objects. Each refresh first hides every gauge, then shows the first N, where N is the
 * stamina. goto_buy_stamina is a coroutine: it records the current scene name, waits 0.4 s and
 * loads the stamina purchase scene.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class hf_stamina : MonoBehaviour
{
	public GameObject stamina_label;
	private UILabel stamina_label_comp;
	public GameObject[] stamina_gauges;
	public int stamina;
	public virtual void Start()
	{
		this.stamina_label_comp = this.stamina_label.GetComponent<UILabel>();
		this.stamina = DataController.data_stamina;
		this.refresh_stamina();
	}
	public virtual void Update()
	{
	}
	public virtual void refresh_stamina()
	{
		this.clear_stamina();
		this.stamina = DataController.data_stamina;
		// If stamina_label has no UILabel, the component is null and the text update is skipped.
		if (this.stamina_label_comp)
		{
			this.stamina_label_comp.text = System.Convert.ToString(this.stamina);
		}
		int gauge_count = 0;
		int index = 0;
		GameObject[] gauges = this.stamina_gauges;
		for (int length = gauges.Length; index < length; ++index)
		{
			// gauge_count advances with the index, so only the first `stamina` gauges are shown;
			// for example, stamina 3 with 5 gauges shows indices 0..2.
			if (gauge_count < this.stamina)
			{
				gauges[index].SetActive(true);
			}
			++gauge_count;
		}
	}
	public virtual void refresh_stamina_with_data()
	{
		this.stamina = DataController.data_stamina;
		this.refresh_stamina();
	}
	public virtual void clear_stamina()
	{
		int index = 0;
		GameObject[] gauges = this.stamina_gauges;
		for (int length = gauges.Length; index < length; ++index)
		{
			gauges[index].SetActive(false);
		}
	}
	public virtual void set_stamina(int p_stamina)
	{
		this.stamina = p_stamina;
		this.refresh_stamina();
	}
	/// <summary>
	/// Has to be started with StartCoroutine, or nothing after the first yield runs.
	/// </summary>
	public virtual IEnumerator goto_buy_stamina()
	{
		Debug.Log("goto_buy_stamina");
		FmStatSharp.pre_scene_name = Application.loadedLevelName;
		yield return new WaitForSeconds(0.4f);
		Application.LoadLevel("menu_buy_stamina");
	}
}

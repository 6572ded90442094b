/*
 * Shows a player's name and health on two UI objects: label text and color, gauge fill and color.
 * Awake resets them to "-", a full gauge and white.
 */
using System;
using UnityEngine;

[Serializable]
public class hf_player_health : MonoBehaviour
{
	public GameObject player_name;
	public GameObject health_gauge;
	
	private UILabel player_name_comp;
	private UISprite health_gauge_comp;
	
	public virtual void Awake()
	{
		this.player_name_comp = (UILabel)this.player_name.GetComponent(typeof(UILabel));
		this.health_gauge_comp = (UISprite)this.health_gauge.GetComponent(typeof(UISprite));
		this.clear_all();
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void set_player_name(string p_name)
	{
		// Each setter looks the component up again, so it works even if called before Awake.
		this.player_name_comp = (UILabel)this.player_name.GetComponent(typeof(UILabel));
		this.player_name_comp.text = p_name;
	}
	
	public virtual void set_gauge(float p_gauge)
	{
		this.health_gauge_comp = (UISprite)this.health_gauge.GetComponent(typeof(UISprite));
		// fillAmount is a 0 to 1 fraction; 1 draws the full gauge.
		this.health_gauge_comp.fillAmount = p_gauge;
	}
	
	public virtual void set_player_color(UnityEngine.Color p_color)
	{
		this.player_name_comp = (UILabel)this.player_name.GetComponent(typeof(UILabel));
		this.health_gauge_comp = (UISprite)this.health_gauge.GetComponent(typeof(UISprite));
		this.player_name_comp.color = p_color;
		this.health_gauge_comp.color = p_color;
	}	
	
	public virtual void clear_all()
	{
		this.set_player_name("-");
		this.set_gauge(1f);
		
		this.set_player_color(Color.white);
	}
 }

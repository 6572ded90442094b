/*
 * Runs a store screen for gem packs and items. A push_purchase_ method blocks UI input, dims the
 * screen and starts a store purchase; the answer comes back through purchase_answered, registered
 * in Start. A paid gem pack adds its amount to the gem total and saves it, any other paid product
 * is recorded as bought and equipped, and each path ends in out_process, which restores input,
 * refreshes the top bar and saves PlayerPrefs. Price labels start blank and fill as product info
 * arrives.
 */
using System;
using UnityEngine;

[Serializable]
public class hf_purchase_controller : MonoBehaviour
{
	public Texture blackTexture;
	public GameObject camera_obj;
	public UICamera camera_ui_c;
	/// <summary>
	/// True between enter_process and out_process; OnGUI dims the screen while it is set.
	/// </summary>
	private bool deactivated;
	private bool enter_processing;
	
	public GameObject price_free_label_obj;
	public GameObject price_3000_label_obj;
	public GameObject price_5500_label_obj;
	public GameObject price_11500_label_obj;
	public GameObject price_25000_label_obj;
	public GameObject price_90000_label_obj;
	
	public virtual void Start()
	{
		this.camera_ui_c = (UICamera)this.camera_obj.GetComponent("UICamera");
		this.init_price_labels();
		// Must be registered before any purchase so the answer reaches this object.
		GoogleIAB.purchase_answered = this.purchase_answered;
	}

	// The store's answer: a paid sku gets its grant, and every answer ends the purchase.
	public virtual void purchase_answered(string p_sku, bool p_paid)
	{
		// An unpaid answer only restores input.
		if (!p_paid)
			this.out_process();
		else if (p_sku == "com.dordelix.dblocks3.add15000g")
			this.store_add_15000_g();
		else if (p_sku == "com.dordelix.dblocks3.add31500g")
			this.store_add_31500_g();
		else if (p_sku == "com.dordelix.dblocks3.add49500g")
			this.store_add_49500_g();
		else if (p_sku == "com.dordelix.dblocks3.add90000g")
			this.store_add_90000_g();
		else if (p_sku == "com.dordelix.dblocks3.add200000g")
			this.store_add_200000_g();
		else
			this.store_weapon(p_sku);
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnGUI()
	{
        if (this.deactivated) {
            // 70% opaque black over the whole screen, redrawn each GUI pass.
            GUI.color = new Color(0, 0, 0, 0.7f);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.blackTexture);
        }
	}
	
	public virtual void enter_process()
	{
		// With mouse, touch and keyboard off, no further taps reach the UI until an answer
		// arrives.
		this.camera_ui_c.useMouse = false;
		this.camera_ui_c.useTouch = false;
		this.camera_ui_c.useKeyboard = false;
		this.deactivated = true;
	}
	
	public virtual void out_process()
	{
		this.camera_ui_c.useMouse = true;
		this.camera_ui_c.useTouch = true;
		this.camera_ui_c.useKeyboard = true;
		this.deactivated = false;
		
		// Sent without DontRequireReceiver, so a component on this object must handle
		// refresh_top_bar_info.
		this.gameObject.SendMessage("refresh_top_bar_info");
		
		// Flushes PlayerPrefs after each finished purchase.
		PlayerPrefs.Save();
	}
	
	public virtual void push_purchase_weapon(string p_product)
	{
		Debug.Log("push_purchase_weapon : " + p_product);
		this.enter_process();
		// A paid answer for a product matching no gem pack is routed to store_weapon.
		GoogleIAB.purchaseProduct(p_product, "payload that gets stored and returned");
	}
	
	public virtual void store_weapon(string p_weapon_name)
	{
		Debug.Log("weapon Added!!!!");
		// Marks the product bought as "<sku>_buy" = 1, refreshes, then asks every grid item to
		// equip it.
		ZDatabase.instance.WriteEnc(p_weapon_name + "_buy", 1);
		this.gameObject.SendMessage("refresh_info");
		ShopController.SP.item_grid_obj.BroadcastMessage ("equip_item", p_weapon_name);
		this.out_process();
	}
	
	public virtual void push_purchase_add_15000_g()
	{
		Debug.Log("push_purchase_addgems");
		this.enter_process();
		GoogleIAB.purchaseProduct("com.dordelix.dblocks3.add15000g", "payload that gets stored and returned");
	}
	
	public virtual void store_add_15000_g()
	{
		Debug.Log("15000G Added!!!!");
		// The in-memory total changes first; then the new total is written under data_total_gems.
		LordevanDataManager.data_total_gems += 15000;
		ZDatabase.instance.WriteEnc("data_total_gems", LordevanDataManager.data_total_gems);
		this.out_process();
	}
	
	public virtual void push_purchase_add_31500_g()
	{
		Debug.Log("push_purchase_addgems");
		this.enter_process();
		GoogleIAB.purchaseProduct("com.dordelix.dblocks3.add31500g", "payload that gets stored and returned");
	}
	
	public virtual void store_add_31500_g()
	{
		Debug.Log("31500G Added!!!!");
		LordevanDataManager.data_total_gems += 31500;
		ZDatabase.instance.WriteEnc("data_total_gems", LordevanDataManager.data_total_gems);
		this.out_process();
	}
	
	public virtual void push_purchase_add_49500_g()
	{
		Debug.Log("push_purchase_addgems");
		this.enter_process();
		GoogleIAB.purchaseProduct("com.dordelix.dblocks3.add49500g", "payload that gets stored and returned");
	}
	
	public virtual void store_add_49500_g()
	{
		Debug.Log("49500G Added!!!!");
		LordevanDataManager.data_total_gems += 49500;
		ZDatabase.instance.WriteEnc("data_total_gems", LordevanDataManager.data_total_gems);
		this.out_process();
	}
	
	public virtual void push_purchase_add_90000_g()
	{
		Debug.Log("push_purchase_addgems");
		this.enter_process();
		GoogleIAB.purchaseProduct("com.dordelix.dblocks3.add90000g", "payload that gets stored and returned");
	}
	
	public virtual void store_add_90000_g()
	{
		Debug.Log("90000G Added!!!!");
		LordevanDataManager.data_total_gems += 90000;
		ZDatabase.instance.WriteEnc("data_total_gems", LordevanDataManager.data_total_gems);
		this.out_process();
	}
	
	public virtual void push_purchase_add_200000_g()
	{
		Debug.Log("push_purchase_addgems");
		this.enter_process();
		GoogleIAB.purchaseProduct("com.dordelix.dblocks3.add200000g", "payload that gets stored and returned");
	}
	
	public virtual void store_add_200000_g()
	{
		Debug.Log("200000G Added!!!!");
		LordevanDataManager.data_total_gems += 200000;
		ZDatabase.instance.WriteEnc("data_total_gems", LordevanDataManager.data_total_gems);
		this.out_process();
	}
	
	public virtual void init_price_labels()
	{
		((UILabel)this.price_free_label_obj.GetComponent(typeof(UILabel))).text = "FREE";
		((UILabel)this.price_3000_label_obj.GetComponent(typeof(UILabel))).text = string.Empty;
		((UILabel)this.price_5500_label_obj.GetComponent(typeof(UILabel))).text = string.Empty;
		((UILabel)this.price_11500_label_obj.GetComponent(typeof(UILabel))).text = string.Empty;
		((UILabel)this.price_25000_label_obj.GetComponent(typeof(UILabel))).text = string.Empty;
		((UILabel)this.price_90000_label_obj.GetComponent(typeof(UILabel))).text = string.Empty;
	}
	
	/// <summary>
	/// The five packs fill the five paid labels in order, e.g. the 15000 pack's price goes to
	/// price_3000_label_obj; other ids are ignored.
	/// </summary>
	public virtual void set_coin_price(GoogleSkuInfo p_product)
	{
		if(p_product.productId == "com.dordelix.dblocks3.add15000g")
			((UILabel)this.price_3000_label_obj.GetComponent(typeof(UILabel))).text = p_product.price;
		else if(p_product.productId == "com.dordelix.dblocks3.add31500g")
			((UILabel)this.price_5500_label_obj.GetComponent(typeof(UILabel))).text = p_product.price;
		else if(p_product.productId == "com.dordelix.dblocks3.add49500g")
			((UILabel)this.price_11500_label_obj.GetComponent(typeof(UILabel))).text = p_product.price;
		else if(p_product.productId == "com.dordelix.dblocks3.add90000g")
			((UILabel)this.price_25000_label_obj.GetComponent(typeof(UILabel))).text = p_product.price;
		else if(p_product.productId == "com.dordelix.dblocks3.add200000g")
			((UILabel)this.price_90000_label_obj.GetComponent(typeof(UILabel))).text = p_product.price;
	}
	
	/// <summary>
	/// Adds granted points to gems and saves; input blocking and PlayerPrefs.Save are untouched.
	/// </summary>
	public virtual void get_gold_from_tapjoy(int points)
	{
		LordevanDataManager.data_total_gems += points;
		ZDatabase.instance.WriteEnc("data_total_gems", LordevanDataManager.data_total_gems);
		this.gameObject.SendMessage("refresh_top_bar_info");
	}
}

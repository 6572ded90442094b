/*
 * An automatic turret that acts offline or on the server; clients return at the top of Update and
 * only apply rotation, shots, damage and destruction received by RPC. It idles until
 * lordevan_mine_controller.ready_time reaches zero. After that, every set_target_rate seconds it
 * picks the nearest live object within search_radius, aims its head and fires a vp_Bullet every
 * fire_rate seconds while ammo lasts. It destroys itself after 60 seconds without firing, 5
 * seconds after running dry, or when hp drops below zero.
 */
using UnityEngine;

/// <summary>
/// sentry gun.
/// </summary>
[System.Serializable]
public class sentry_gun : MonoBehaviour {

	public GameObject head_obj;
	private Transform my_transform;
	private Transform head_transform;
	private Transform player_transform;
	private GameObject target_obj;
	private Transform target_transform;

	private float last_target_time = 0;
	public float set_target_rate = 0.3f;

	public GameObject exp_prefab;

	//params
	public float hp;		//currnent hp
	public float attack_power;
	public int stock_ammo = 50;
	public float search_radius = 200f;

	//shoot
	public GameObject mflash_obj;
	
	
	public AudioClip mp5_sound;
	/// <summary>
	/// Also starts the idle timer: it is held at the current time until the game is ready and reset
	/// on every shot.
	/// </summary>
	private float last_fire_time = 0;
	private float fire_rate = 0.3f;
	
	private float last_rot_rpc_time = 0f;
	private float rot_rpc_rate = 0.03f;
	
	public GameObject ProjectilePrefab;
	
	public NetworkPlayer owner;

	//settle block of set item
	private Vector3 block_pos;
	private bool is_game_ready = false;

	// Use this for initialization
	public virtual void Start () {
	
		my_transform = transform;
		head_transform = head_obj.transform;
		mflash_obj.layer = 0;

		// The block recorded for the item is the position plus 1 on each axis, floored: (2.4, 5.0,
		// -0.5) gives (3, 6, 0).
		block_pos = new Vector3(Mathf.Floor(my_transform.position.x+1), Mathf.Floor(my_transform.position.y+1), Mathf.Floor(my_transform.position.z+1));

		// Offline, the local player owns the bullets; online, owner keeps its assigned value.
		if(Network.peerType == NetworkPeerType.Disconnected)owner = Network.player;
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
		if(Network.isClient)return;

		if(lordevan_mine_controller.ready_time > 0)last_fire_time = Time.time;

		//start robo
		if(!is_game_ready){
			
			if(lordevan_mine_controller.ready_time <= 0){
				is_game_ready = true;
				last_fire_time = Time.time;
			}
			
		}else{
			// A last shot at 100 s with ammo 0 means destruction once the time passes 105 s.
			if(Time.time - last_fire_time >= 60 ||
			   (Time.time - last_fire_time > 5 && stock_ammo == 0) ){

				sentry_destroyed();
			}
		}

		//look for target
		if(Time.time - last_target_time > set_target_rate){

			set_target();
			last_target_time = Time.time;
		}

		if(target_obj){

			//update my rotation
			head_transform.LookAt (target_transform.position + new Vector3(0,1,0) );
			head_transform.Rotate(-90, 90, 0);

			// Rotation is sent at most once per rot_rpc_rate seconds.
			if(Network.isServer && Time.time - last_rot_rpc_time > rot_rpc_rate){
				networkView.RPC ("rpc_rotation", RPCMode.Others, head_transform.rotation);
				last_rot_rpc_time = Time.time;
			}
			

			if(Time.time - last_fire_time > fire_rate){
				
				
				if(stock_ammo > 0){

					rpc_shoot ();

					//spawn object
					var bullet_obj = (GameObject)Instantiate(
						ProjectilePrefab, head_transform.position, head_transform.rotation * Quaternion.AngleAxis(-90, new Vector3(0, 1, 0)));
						vp_Bullet bullet = (vp_Bullet)bullet_obj.GetComponent(typeof(vp_Bullet));
					
					bullet.damage = 7f;
					bullet.damage2 = attack_power;
					bullet.owner = owner;
					bullet.weapon_id = 110;
					
					//send rpc
					if(Network.isServer)networkView.RPC ("rpc_shoot", RPCMode.Others);
					
					last_fire_time = Time.time;
					stock_ammo --;
				}
			}
		}
	}

	[RPC]
	public virtual void rpc_rotation(Quaternion rot){
		if(head_transform)head_transform.rotation = rot;
	}
	
	//look for NPCs
	public virtual void set_target(){

		//get objs
		GameObject[] look_for_objs = lordevan_chara_controller.exist_zombie_objs;

		GameObject nearest_target = null;
		// Holds a squared distance, so it is compared directly with sq.
		float nearest_dis = Mathf.Infinity;

		Vector3 my_pos = my_transform.position;
		Vector3 df;
		float sq;

		foreach(GameObject zombie_obj in look_for_objs) {

			if(zombie_obj == null || zombie_obj.tag == "dead_player")continue;

			df = zombie_obj.transform.position - my_pos;
			sq = df.sqrMagnitude;
			// sq is a squared distance, so it is compared with the squared radius.
			if(sq > search_radius * search_radius){
				continue;
			}
			
			if (sq < nearest_dis){
				nearest_target = zombie_obj;
				nearest_dis = sq;
			}
		}

		// With nothing in range, both fields are cleared, which stops aiming and firing in Update.
		if(nearest_target){
			target_obj = nearest_target;
			target_transform = target_obj.transform;
		}else{
			target_obj = null;
			target_transform = null;
		}
	}

	//called by vp_bullet
	public virtual void Damage(int dmg){
		
		
		float[] param = new float[1];
		param[0] = dmg;
		
		Damage (param);
	}
	
	public virtual void Damage(float[] _param){
		
		if(Network.peerType != NetworkPeerType.Disconnected){
			
			//to server
			if(Network.isClient)return;
			networkView.RPC ("rpc_damage", RPCMode.Others, _param[0]);
		}
		
		if(_param[0] >= 0){
			
			// Takes one hp per non-negative hit, whatever the value.
			hp -= 1;
			
			if(hp < 0){
				sentry_destroyed ();
				
				if(Network.isServer)networkView.RPC ("rpc_destroyed", RPCMode.Others);
			}
		}
	}
	
	[RPC]
	public virtual void rpc_damage(float dmg){
		
		if(dmg >= 0){
			hp -= 1;
		}
	}
	
	[RPC]
	public virtual void rpc_destroyed(){
		sentry_destroyed ();
	}

	public virtual void sentry_destroyed(){
		
		Debug.Log("Sentry Gun Destroyed");

		GameObject exp_obj = (GameObject)Instantiate(exp_prefab, transform.position, transform.rotation);

		// Clears the block recorded in Start. Online, any buffered RPCs of this view are removed
		// before Network.Destroy.
		MyField.setBlock((int)block_pos.x, (int)block_pos.y, (int)block_pos.z, 0);
		if(Network.peerType != NetworkPeerType.Disconnected)Network.RemoveRPCs(this.networkView.viewID);
		if(Network.peerType == NetworkPeerType.Disconnected)Destroy(gameObject);
		else Network.Destroy (gameObject);

	}
	
	public virtual void OnDestroy(){
		if(isQuitting){
			return;
		}
	}
	
	[RPC]
	public virtual void rpc_shoot(){
		
		mflash_obj.SendMessage("Shoot");
		play_sound(mp5_sound);
	}
	
	public virtual void play_sound(AudioClip p_clip){
		
		audio.clip = p_clip;
		audio.Play ();
	}
	
	// prevent game from stop in quitting
	private bool isQuitting = false;
	public virtual void OnApplicationQuit() { isQuitting = true; }

}

/*
 * A destructible item that loses one hp per non-negative hit, whatever the hit's size, flashes red
 * for half a second after each hit, and explodes once hp drops below zero. In a networked game
 * only the server applies damage and relays both damage and destruction to the other peers by RPC;
 * clients return without changing hp. The explosion effect spawns on every peer, but the area
 * damage, block damage and alive check run only offline or on the server.
 */
using UnityEngine;

/// <summary>
/// special item.
/// explodes when destroyed and damages surrounding blocks and objects.
/// </summary>
[System.Serializable]
public class satellite : MonoBehaviour {

	public float hp = 45f;
	public GameObject exp_prefab;

	private float init_hp;
	/// <summary>
	/// Radius of the blast sphere, and the distance at which damage falls to zero.
	/// </summary>
	private float Radius = 7f;
	private float passed_time;
	private float Force = 2000f;
	private float UpForce = 1000f;
	private float CameraShake = 1f;
	private string DamageMethodName = "Damage";

	private float damage_effect_time;
	private Color original_color;

	private bool is_destroyed;

	// Use this for initialization
	public virtual void Start () {
	
		original_color = renderer.material.color;
		damage_effect_time = 0;

		init_hp = hp;
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
		if(damage_effect_time > 0){
			
			renderer.material.color = Color.red * Mathf.Abs(Mathf.Sin(40.0f * Time.time));
			damage_effect_time -= Time.deltaTime;
			
			// Once the flash ends, the tint shows the damage taken: red moves toward 1 and green
			// and blue shrink with the hp ratio. With init_hp 45 and hp 35, red becomes r + (1 -
			// r) * 10/45, and green and blue are scaled by 35/45.
			if(damage_effect_time <= 0)renderer.material.color = new Color((original_color.r + (1 - original_color.r)*((init_hp - hp)/init_hp)),
			                                                               original_color.g * (hp / init_hp),
			                                                               original_color.b * (hp / init_hp));
		}
	
	}

	//called by vp_bullet
	public virtual void Damage(int dmg){


		float[] param = new float[1];
		// Wraps the int in the float[] form, the same form this class's explosion sends to other
		// objects by SendMessage.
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

			// One hp is taken whatever the value, so with hp 45 the 46th hit brings it to -1 and
			// destroys it.
			hp -= 1;
			damage_effect_time = 0.5f;

			if(hp < 0){
				satellite_destroyed ();

				if(Network.isServer)networkView.RPC ("rpc_destroyed", RPCMode.Others);
			}
		}
	}

	[RPC]
	public virtual void rpc_damage(float dmg){
		
		if(dmg >= 0){
			hp -= 1;
			damage_effect_time = 0.5f;
		}
	}

	[RPC]
	public virtual void rpc_destroyed(){
		satellite_destroyed ();
	}

	public virtual void satellite_destroyed(){

		// Later calls, such as a relayed rpc_destroyed, do nothing once the item has exploded.
		if(is_destroyed)return;
		is_destroyed = true;
		Debug.Log("Satellite Destroyed");

        Instantiate(exp_prefab, transform.position, transform.rotation);

		if (Network.peerType == NetworkPeerType.Disconnected || Network.isServer){



            Collider[] TargetHit = Physics.OverlapSphere(transform.position, Radius);
            foreach (Collider TargetM in TargetHit)
                if (TargetM.rigidbody)
                {
                    // Falls off linearly with distance: a target 3.5 from the centre gets 1 -
                    // 3.5/7 = 0.5, sent as 5 damage.
                    float damage_multi = 1 - (Vector3.Distance(transform.position, TargetM.transform.position) / Radius);

                    Ray ray = new Ray(TargetM.transform.position, -Vector3.up);
                    RaycastHit info = new RaycastHit();
                    if (!Physics.Raycast(ray, out info, 1))
                        UpForce = 0;

                    // Objects on layer 29 get no damage message.
                    if (TargetM.gameObject.layer != 29)
                    {
                        float[] damage_args = new float[1];
                        damage_args[0] = damage_multi * 10;
                        TargetM.gameObject.SendMessage(DamageMethodName, damage_args, SendMessageOptions.DontRequireReceiver);
                    }
                }

            //destroy block
            Vector3 chunk_pos = new Vector3(Mathf.Floor(transform.position.x), Mathf.Floor(transform.position.y), Mathf.Floor(transform.position.z));

            lordevan_mine_controller.chunk_damage( 8, chunk_pos);
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(+1, 0, 0));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(-1, 0, 0));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(0, +1, 0));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(0, -1, 0));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(0, 0, +1));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(0, 0, -1));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(+1, +1, 0));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(+1, -1, 0));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(-1, +1, 0));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(-1, -1, 0));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(0, +1, +1));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(0, -1, +1));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(0, +1, -1));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(0, -1, -1));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(+1, 0, +1));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(-1, 0, +1));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(+1, 0, -1));
            lordevan_mine_controller.chunk_damage( 5, chunk_pos + new Vector3(-1, 0, -1));

            lordevan_mine_controller.check_satellite_alive();
         }
		Destroy(gameObject);
	}

}

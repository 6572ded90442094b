/*
 * Makes a destructible object that takes damage on the non-client side and explodes once its hit
 * points run out. Both Damage overloads lead to rpc_Damage, which runs directly on a server or
 * offline and is sent to the server by clients. exp_effect spawns the effect on every peer, while
 * only the non-client side deals area damage, force and block damage before relaying the effect. A
 * first explosion ends in destroy_item, and OnDestroy tells base_obj its child is gone.
 */
using System;
using UnityEngine;

[Serializable]
public class hf_explosive : MonoBehaviour
{
  /// <summary>
  /// Replaced by 20 in Start.
  /// </summary>
  private float hp = 7;

  public GameObject exp_prefab;
  
  /// <summary>
  /// Bounds the OverlapSphere search and scales damage from full at the centre to none at the edge.
  /// </summary>
  private float Radius = 8;
  private float Force = 1000;
  private float UpForce = 500;
  
  private float exp_Damage = 200;

  private float CameraShake = 1;

  private string DamageMethodName = "Damage";

  /// <summary>
  /// Lets exp_effect run only once, even if it is reached again by RPC or further damage.
  /// </summary>
  private bool is_destroyed;

  public GameObject base_obj;
  
  private Transform my_transform;

  public virtual void Start()
  {
	my_transform = transform;
	this.hp = 20;
    is_destroyed = false;
  }

  public virtual void Update()
  {
    // Below y = -5 the object is removed without exploding.
    if (!(my_transform.position.y > -5.0f))
      destroy_item();
  }

  public virtual void destroy_item()
  {
    if (Network.peerType == NetworkPeerType.Disconnected)
      UnityEngine.Object.Destroy(this.gameObject);
    else
      Network.Destroy(this.gameObject);
  }

  public virtual void OnDestroy()
  {
    // Limited to the server or offline so that base_obj is not told by each client as well.
    if (!Network.isClient && this.base_obj != null)
      this.base_obj.SendMessage("child_destroyed", SendMessageOptions.DontRequireReceiver);
  }

  public virtual void Damage(float[] PARAMS)
  {
    // Network.isClient is false on a server and offline, so both apply the hit directly. Only
    // PARAMS[0] is used, and the hit is credited to the local player.
    if (!Network.isClient)
      rpc_Damage(PARAMS[0], Network.player);
    else
	  this.networkView.RPC("rpc_Damage", RPCMode.Server, PARAMS[0], Network.player);
  }

  public virtual void Damage(BulletMes b_mes)
  {
    // Unlike the array form, this credits the bullet's owner.
    if (!Network.isClient)
      rpc_Damage(b_mes.bullet_params[0], b_mes.owner);
    else
		this.networkView.RPC("rpc_Damage", RPCMode.Server, b_mes.bullet_params[0], b_mes.owner);
  }

  [RPC]
  public virtual void rpc_Damage(float p_damage, NetworkPlayer p_np)
  {
    if (!Network.isClient)
    {
      this.hp -= p_damage;
      // With hp 20, a 25-point hit leaves -5 and explodes, crediting p_np.
      if (!(this.hp > 0))
        exp_effect(p_np);
    }
  }

  public virtual void put_item()
  {
    GameObject item_obj = null;
    if (!(UnityEngine.Random.Range(0.0f, 1f) > 0.5))
      item_obj = (GameObject) UnityEngine.Object.Instantiate(lordevan_mine_controller.SP.i_prefabItemShield, this.transform.position, Quaternion.identity);
    else
      item_obj = (GameObject) UnityEngine.Object.Instantiate(lordevan_mine_controller.SP.i_prefabItemSpeed, this.transform.position, Quaternion.identity);
    // Only the server gives the spawned item a network view ID and sends its type, position and ID
    // through send_put_item.
    if (Network.isServer)
    {
      NetworkViewID viewID = Network.AllocateViewID();
	  item_obj.networkView.viewID = viewID;
      hf_item item_c = (hf_item) item_obj.GetComponent("hf_item");
      lordevan_mine_controller.SP.send_put_item(item_c.item_type, item_obj.transform.position, viewID);
    }
  }

  [RPC]
  public virtual void exp_effect(NetworkPlayer p_np)
  {
	if (is_destroyed) return;

    is_destroyed = true;
    UnityEngine.Object.Instantiate(this.exp_prefab, my_transform.position, my_transform.rotation);
    
    // Clients, and objects tagged other_shot, only show the effect and skip the damage pass.
    if (this.gameObject.tag != "other_shot" && !Network.isClient)
    {
      Collider[] hit_colliders = Physics.OverlapSphere(my_transform.position, this.Radius);
      float damage_multi = 0;
      float[] bullet_params = new float[4];
      BulletMes bmes = null;
      float dist;

      foreach (Collider col in hit_colliders)
      {
        dist = Vector3.Distance(this.transform.position, col.transform.position);
        if (col.rigidbody)
        {
          // A body 6 units away takes 1 - 6/8 = 0.25 of exp_Damage, that is 50.
          damage_multi = 1 - dist / this.Radius;
          // Bodies on layers 29 and 15 get the force below but no damage message.
          if (col.gameObject.layer != 29 && col.gameObject.layer != 15)
          {
            bmes = new BulletMes(p_np, 46, damage_multi * this.exp_Damage, my_transform.position);
            col.collider.SendMessage(this.DamageMethodName, bmes, SendMessageOptions.DontRequireReceiver);
          }
          col.rigidbody.AddExplosionForce(this.Force, my_transform.position, this.Radius, this.UpForce);
        }
        else
        {
          // For colliders without a rigidbody, an FPS controller gets camera shake and plain float
          // damage, other_player and titan tags get a BulletMes for p_np, and bobj gets exp_damage
          // at full exp_Damage.
          vp_FPSController controller = (vp_FPSController) col.GetComponent(typeof (vp_FPSController));
          if (controller != null)
          {
            damage_multi = 1 - dist / this.Radius;
            vp_FPSCamera fps_camera = (vp_FPSCamera) col.GetComponentInChildren(typeof (vp_FPSCamera));
            if (fps_camera != null)
              fps_camera.DoBomb(damage_multi * this.CameraShake);
            if (col.gameObject.layer != 29)
              col.gameObject.SendMessage(this.DamageMethodName, damage_multi * this.exp_Damage, SendMessageOptions.DontRequireReceiver);
          }
          else if (col.gameObject.tag == "other_player" || col.gameObject.tag == "titan")
          {
            damage_multi = 1 - dist / this.Radius;
            bmes = new BulletMes(p_np, 46, damage_multi * this.exp_Damage, my_transform.position);
            col.SendMessage(this.DamageMethodName, bmes, SendMessageOptions.DontRequireReceiver);
          }
          else if (col.gameObject.tag == "bobj")
          {
            bullet_params = BulletMes.gene_param(this.exp_Damage, my_transform.position);
            col.SendMessage("exp_damage", bullet_params, SendMessageOptions.DontRequireReceiver);
          }
        }
      }
	  
      // The centre is floored to block coordinates, e.g. (3.7, 10.2, -1.4) becomes (3, 10, -2).
      // That block and its 18 face and edge neighbours, corners excluded, each take 30 chunk
      // damage.
      Vector3 end_pos = new Vector3(Mathf.Floor(my_transform.position.x), Mathf.Floor(my_transform.position.y), Mathf.Floor(my_transform.position.z));
      int cd_power = 30;
      
      lordevan_mine_controller.chunk_damage(cd_power, end_pos);
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(1, 0, 0));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(-1, 0, 0));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(0, 1, 0));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(0, -1, 0));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(0, 0, 1));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(0, 0, -1));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(1, 1, 0));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(1, -1, 0));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(-1, 1, 0));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(-1, -1, 0));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(0, 1, 1));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(0, -1, 1));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(0, 1, -1));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(0, -1, -1));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(1, 0, 1));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(-1, 0, 1));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(1, 0, -1));
      lordevan_mine_controller.chunk_damage(cd_power, end_pos + new Vector3(-1, 0, -1));
      
      // Other peers receive this call and spawn the effect too; as clients they skip the damage
      // pass.
      if (Network.peerType != NetworkPeerType.Disconnected)
        this.networkView.RPC("exp_effect", RPCMode.Others, p_np);
    }
    destroy_item();
  }
  
}

/*
 * Runs one enemy character in a block world. Each instance picks the nearest target among
 * satellite objects, other players and the local player. It samples the blocks around itself, then
 * decides whether to melee, break a wall block, throw fire or shoot, and walks along an A* path
 * that it requests again whenever a physics step runs to its end. Update does the sensing and
 * attack choice only on one frame in four, with a per-instance offset, while FixedUpdate advances
 * time, moves, animates and handles death. Hits are applied in damage_management and mirrored over
 * legacy Unity networking RPCs: the instance that takes a hit directly decides the death and
 * broadcasts it, and instances that get it by RPC only subtract health.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;

[System.Serializable]
public class lordevan_chara_controller : MonoBehaviour
{
	/// <summary>
	/// Fetched in Start, resized from animator curves when a jump ends if useCurves is set, and
	/// destroyed by play_ragdoll.
	/// </summary>
	public CapsuleCollider col;
	/// <summary>
	/// Set to 0.5 on every moving physics step and used only as the turn factor while the Jump
	/// state ends.
	/// </summary>
	public float h;
	/// <summary>
	/// 0 while stop_move_flg is set and 0.5 otherwise; fed to the animator's Speed parameter.
	/// </summary>
	public float v = 0.5f;
	/// <summary>
	/// Passed to increment_destroy_point when this enemy's kill is scored.
	/// </summary>
	public int zombie_type;
	/// <summary>
	/// Copied into the HUD target each time activate_target runs.
	/// </summary>
	public string level_text = string.Empty;

	/// <summary>
	/// Filled in Start by the same lookup as hud_target_comp; it receives the health ratio after
	/// each hit and has its indicators cleared before the object is destroyed.
	/// </summary>
	private Target target_comp;

	/// <summary>
	/// Shared by all instances: Start adds one and decrement_zombie_count removes one, clamping at
	/// zero and sending all_zombies_cleared when it gets there.
	/// </summary>
	[System.NonSerialized]
	public static int exist_zombies_num;

	/// <summary>
	/// add_zombie_objs reads this array's Length, so refresh_zombie_objs or another assignment must
	/// run before the first non-client Start.
	/// </summary>
	[System.NonSerialized]
	public static GameObject[] exist_zombie_objs;

	/// <summary>
	/// Count of living bosses; Start raises it and decrement_zombie_count lowers it.
	/// </summary>
	[System.NonSerialized]
	public static int exist_boss_num;

	/// <summary>
	/// Raised once per boss whose death is counted in decrement_zombie_count.
	/// </summary>
	[System.NonSerialized]
	public static int boss_killed_num;
	
	/// <summary>
	/// Counts physics steps spent with hp at or below zero; check_death destroys the object once it
	/// reaches destroy_count.
	/// </summary>
	public int destroy_counter;


	/// <summary>
	/// 500 dead physics steps pass before check_death removes the body.
	/// </summary>
	private int destroy_count = 500;


	/// <summary>
	/// Set by every death path; Update stops and FixedUpdate runs only the one-off death handling
	/// once it is true.
	/// </summary>
	private bool is_dead;

	/// <summary>
	/// Phase in 0..update_cycle-1 set in Start, so different enemies do their Update work on
	/// different frames.
	/// </summary>
	private int update_digit;
	/// <summary>
	/// Update does its work only when Time.frameCount modulo this value equals update_digit.
	/// </summary>
	private int update_cycle = 4;
	private float next_rpc_time;

	/// <summary>
	/// Counts FixedUpdate calls; odd counts return before pathing and movement.
	/// </summary>
	private int frame_count;

	/// <summary>
	/// Replaces the shared array with every object currently tagged "enemy"; dead bodies are
	/// retagged by play_ragdoll and drop out.
	/// </summary>
	public static void refresh_zombie_objs ()
	{
		exist_zombie_objs = GameObject.FindGameObjectsWithTag ("enemy");
	}

	/// <summary>
	/// Rebuilds the shared array without its null slots and appends this object. Example: [A, null,
	/// B] gives a length of 2, a new array of 3 slots and the result [A, B, this].
	/// </summary>
	public virtual void add_zombie_objs ()
	{
		int _length = 0;
		for (int i = 0; i < exist_zombie_objs.Length; i++) {
			if (exist_zombie_objs [i] == null) {
				continue;
			}
			_length++;
		}

		// One extra slot is reserved so that this object always fits after the surviving entries.
		GameObject[] _temp_objs = new GameObject[_length + 1];
		int _index = 0;
		for (int i = 0; i < exist_zombie_objs.Length; i++)
			if (exist_zombie_objs [i] != null) {
				_temp_objs [_index] = exist_zombie_objs [i];
				_index++;
			}
		_temp_objs [_index] = this.gameObject;
		exist_zombie_objs = _temp_objs;
	}

	////////////////////////画像コントローラー部////////////////////

	public Animator animator;
	
	/// <summary>
	/// The three animator states are read again on every moving physics step and drive jump, hit
	/// and attack handling.
	/// </summary>
	public AnimatorStateInfo baseCurrentState;
	public AnimatorStateInfo baseNextState;
	public AnimatorStateInfo otherMovesCurrentState;

	public float DirectionDampTime = .15f;
	/// <summary>
	/// Applied to animator.speed once in Start.
	/// </summary>
	public float AnimSpeed = 1.2f;
	/// <summary>
	/// Scales the animator's root-motion position delta in OnAvatarMove.
	/// </summary>
	public float MoveSpeed = 0.5f;									// A public variable to get set in the inspector	
	/// <summary>
	/// Multiplied by h and half of Time.deltaTime to turn the body as a jump ends.
	/// </summary>
	public float rotSpeed = 90.0f;									// A public variable to get set in the inspector	

	public float JumpHeight = 7000.0f;								// A public variable to get set in the inspector
	
	/// <summary>
	/// When true, the capsule's center and height follow the ColliderY and ColliderHeight animator
	/// curves as the Jump state ends.
	/// </summary>
	public bool useCurves;											// A public variable to get set in the inspector
 
	////////////////////////画像コントローラー部////////////////////

	public float hp = 3;
	/// <summary>
	/// Denominator of the HUD health ratio; Start sets it to the scaled hp for strong enemies.
	/// </summary>
	public float max_hp = 3;

	/// <summary>
	/// Set by play_ragdoll and cleared by FixedUpdate after one run of decrement_zombie_count and
	/// death_effect, so each death is counted and shown once.
	/// </summary>
	public bool is_death_force;

	/// <summary>
	/// When set, death_effect explodes the body, but not after a timeout death.
	/// </summary>
	public bool is_tnt;

	/// <summary>
	/// Enables the _FIRE attack when the target is within 25 units and no closer attack applies.
	/// </summary>
	public bool is_fire;

	/// <summary>
	/// Multiplies starting hp by strong_amount and raises the kill score and kill count on death.
	/// </summary>
	public bool is_strong;
	/// <summary>
	/// Passed to the animator's is_slow parameter in Start.
	/// </summary>
	public bool is_slow;
	/// <summary>
	/// Turns on ray-checked shooting, the reload cycle and the rib_obj rotation.
	/// </summary>
	public bool is_gunner;
	/// <summary>
	/// When set, death_effect spawns the poison effect, but not after a timeout death.
	/// </summary>
	public bool is_poison;

	/// <summary>
	/// Switches attack choice to is_attack_boss, excludes satellites from targeting, removes the
	/// timeout death and changes facing and animation handling.
	/// </summary>
	public bool is_boss;
	
	/// <summary>
	/// Example: hp 3 and strong_amount 2 give hp and max_hp 6 with 2 kill points; any other value
	/// gives 3 points.
	/// </summary>
	public float strong_amount = 1;

	/// <summary>
	/// Block ids from MyField.getCurrentBlock at the probe points set in watch_block; the attack
	/// and jump checks treat -1 and 0 as no blocking block.
	/// </summary>
	private int current_bk;
	private Vector3 current_bk_pos;
	private int forward_bk;
	private Vector3 forward_bk_pos;
	private int forward_up_bk;
	private Vector3 forward_up_bk_pos;
	private int forward_up2_bk;
	private Vector3 forward_up2_bk_pos;
	private int jump_bk;
	private Vector3 jump_bk_pos;
	private int up_bk;
	
	public GameObject p_obj;
	/// <summary>
	/// Point the body walks and looks toward: the current waypoint on the server or when offline,
	/// and the value from set_target_pos on clients.
	/// </summary>
	public Vector3 target_pos;
	public Target hud_target_comp;

	/// <summary>
	/// Nearest candidate chosen by set_final_target; null when there is none.
	/// </summary>
	public GameObject final_target_obj;
	/// <summary>
	/// Refreshed in Update only while a target exists, so it keeps its last value otherwise; the
	/// large start value keeps the range checks false until it is first measured.
	/// </summary>
	public float final_obj_distance = 9999.9f;
	
	/// <summary>
	/// Receives kill and clear messages; Start takes it from lordevan_mine_controller.static_go.
	/// </summary>
	public GameObject game_controller_obj;

	private float gravity = 20.0f;
	private float pre_y_v;

	/// <summary>
	/// Attack codes returned by is_attack and is_attack_boss and stored in attack_target;
	/// get_attack_type maps them to the animator's attack_type.
	/// </summary>
	[System.NonSerialized]
	public static int _NO_ATTACK = -1;
	[System.NonSerialized]
	public static int _WALL_FRONT = 1;
	[System.NonSerialized]
	public static int _WALL_UP = 2;
	[System.NonSerialized]
	public static int _NORMAL_MELEE = 4;
	[System.NonSerialized]
	public static int _FIRE = 5;

	[System.NonSerialized]
	public static int _ROARING = 6;
	[System.NonSerialized]
	public static int _HIT_FLOOR = 7;

	/// <summary>
	/// Latest attack choice from Update; FixedUpdate and is_stop_move read it to hold position
	/// while in melee.
	/// </summary>
	private int attack_target = _NO_ATTACK;

	//パス検索部分
	
	private float passed_time;
	/// <summary>
	/// Attacks and the hit-floor and roaring checks require more than attack_inteval seconds of
	/// passed_time since this stamp.
	/// </summary>
	private float last_attack_time;
	private float last_normal_voice_time;
	/// <summary>
	/// Gap of 3 seconds between attacks; the test is strictly greater than.
	/// </summary>
	private int attack_inteval = 3;
	/// <summary>
	/// A non-boss that lives 90 seconds of passed_time dies in FixedUpdate, and then death_effect
	/// skips the TNT and poison effects.
	/// </summary>
	private float suicide_time = 90;
	
	public Seeker seeker;
	public Path path;
	/// <summary>
	/// Within 0.7 units of the current waypoint, FixedUpdate moves on to the next one.
	/// </summary>
	private float nextWaypointDistance = 0.7f;
	/// <summary>
	/// Within 1 unit of the current waypoint, is_cut_enable may let the walker skip ahead.
	/// </summary>
	private float nextWaypointDistanceLong = 1;
	/// <summary>
	/// Index into path.vectorPath; it is reset to 0 on each new path and at the end of each moving
	/// physics step.
	/// </summary>
	private int currentWaypoint;

	//効果音
	
	public AudioClip normal_voice;
	public AudioClip death_voice;
	public AudioClip damage_voice;
	
	/// <summary>
	/// Prefabs spawned on hits, explosions, drops, fire attacks and burning; the fields must be set
	/// for those paths.
	/// </summary>
	public GameObject blood_prefab;
	public GameObject exp_prefab;
	public GameObject prefab_ammo;
	public GameObject prefab_health;
	public GameObject prefab_fire;
	public GameObject prefab_just_burning;

	//爆発関係
	private int death_weapon_id = -1;
	/// <summary>
	/// Force and UpForce are passed to AddExplosionForce in do_explosion; the up force drops to 0
	/// for objects whose line to the center is blocked.
	/// </summary>
	private float Force = 2000.0F;
	private float UpForce = 1000.0f;
	/// <summary>
	/// Full damage at the explosion center, falling linearly to 0 at DamageRadius.
	/// </summary>
	public float ExpDamage = 10;
	
	/// <summary>
	/// Multiplies the camera shake passed to vp_FPSCamera.DoBomb for players hit by an explosion.
	/// </summary>
	private float CameraShake = 1.0f;

	public float attack_damage = 1.0f;
	public float base_attack_damage = 1.0f;

	/// <summary>
	/// True when the death came by RPC; do_explosion then shows only the effect, and poison_effect
	/// leaves the object in place.
	/// </summary>
	private bool is_rpc_death;
	/// <summary>
	/// Cached in Start; most methods dereference it, so they must not run before Start.
	/// </summary>
	private Transform my_transform;
	private Transform player_transform;
	private Transform mflash_transform;

	public int current_weapon = 1;
	/// <summary>
	/// Rotated in LateUpdate to the body's angles plus a fixed offset while a gunner is alive.
	/// </summary>
	public GameObject rib_obj;
	/// <summary>
	/// Shoots rockets instead of bullets; clients in this mode neither spawn shots nor compute
	/// their own stop flag.
	/// </summary>
	public bool is_rocket_mode;

	/// <summary>
	/// Start order matters: the transform and player are cached before targeting, the animator
	/// before its parameters, and hp is scaled before the HUD health ratio is set.
	/// </summary>
	public virtual void Start ()
	{
		frame_count = 0;
		my_transform = transform;
		// Requires lordevan_mine_controller.player_obj to exist before any enemy starts.
		player_transform = lordevan_mine_controller.player_obj.transform;
		
		exist_zombies_num++;
		if (is_boss)
			exist_boss_num++;
		animator = GetComponent ("Animator") as Animator;
		animator.speed = AnimSpeed;
		animator.SetBool ("is_slow", is_slow);
		// Gives the second animator layer full weight so its hit and attack states play over the
		// base layer.
		if (animator.layerCount > 1)
			animator.SetLayerWeight (1, 1f);
		col = this.GetComponent ("CapsuleCollider") as CapsuleCollider;

		game_controller_obj = lordevan_mine_controller.static_go;
		passed_time = 0;

		hud_target_comp = GetComponent (typeof(Target)) as Target;

		if (is_gunner)
			animator.SetBool ("is_shoot", true);

		set_final_target ();

		seeker = GetComponent (typeof(Seeker)) as Seeker;
		target_pos = player_transform.position;
		// Requests the first path only when a target exists; otherwise FixedUpdate returns early
		// until one does.
		if (final_target_obj)
			seeker.StartPath (my_transform.position, final_target_obj.transform.position, OnPathComplete);

		if (is_strong) {
			hp *= strong_amount;
			max_hp = hp;
		}
		
		// Scales a random value by update_cycle and floors it to get this instance's frame phase.
		update_digit = (int)Mathf.Floor (Random.value * update_cycle);

		// Only the server or offline game adds this object to the shared enemy list.
		if (!Network.isClient)
			add_zombie_objs ();

		target_comp = GetComponent (typeof(Target)) as Target;
		target_comp.target_health = hp / max_hp;

		// Starts with a full magazine of the inspector size.
		shoot_mag = shoot_mag_size;
	}

	/// <summary>
	/// Runs after the frame's Update: it ages the HUD focus, aims a living gunner's rib bone, and
	/// passes a boss's transform to LordevanMoveUtil.CheckMoveRange.
	/// </summary>
	public virtual void LateUpdate ()
	{
		manage_target_hud_time ();
		
		if (is_gunner && !is_dead) {
			rib_obj.transform.eulerAngles = my_transform.eulerAngles + new Vector3 (180, 222, 90);
		}

		if (is_boss)
			LordevanMoveUtil.CheckMoveRange (my_transform);
	}


	//ターゲットヒント変数
	private float target_hud_time;
	private float target_hud_duration = 2;

	/// <summary>
	/// Counts target_hud_time down by frame time and calls deactivate_target on every frame once it
	/// reaches zero.
	/// </summary>
	public virtual void manage_target_hud_time ()
	{
		if (target_hud_time > 0) {
			target_hud_time -= Time.deltaTime;
		} else {
			deactivate_target ();
		}
	}

	/// <summary>
	/// Restarts the 2-second focus timer; the HUD keeps its focus until the timer runs out unless
	/// this is called again.
	/// </summary>
	public virtual void  activate_target ()
	{
		target_hud_time = target_hud_duration;

		if (target_comp == null)
			return;

		target_comp.target_level_text = level_text;
		target_comp.set_focus ();
	}

	public virtual void deactivate_target ()
	{
		target_hud_time = 0;

		if (target_comp == null)
			return;

		target_comp.no_focus ();
	}
	
	/// <summary>
	/// A failed path leaves the previous path and waypoint index untouched.
	/// </summary>
	public virtual void OnPathComplete (Path p)
	{
		if (!p.error) {
			path = p;
			//Reset the waypoint counter
			currentWaypoint = 0;
		}
	}

	//ゾンビが攻撃しているか判定する
	public virtual int is_attack ()
	{
		// Checks in priority order: melee within 1.8 units, a solid block ahead at head height, a
		// solid block ahead at knee height with a non-empty block above head height, then fire
		// within 25 units. Example: a target 1.5 units away gives _NORMAL_MELEE even with a wall
		// in front.
		int _attack_target;
		if (final_obj_distance <= 1.8f) {
			_attack_target = _NORMAL_MELEE;
		} else if (forward_up_bk != -1 && forward_up_bk != 0) {
			_attack_target = _WALL_UP;
		} else if (forward_bk != -1 && forward_bk != 0 && forward_up2_bk != 0) {
			_attack_target = _WALL_FRONT;
		} else if (final_obj_distance <= 25 && is_fire) {
			_attack_target = _FIRE;
		} else {
			_attack_target = _NO_ATTACK;
		}

		return _attack_target;
	}

	//ボス攻撃
	private float hit_floor_charge_time = 10;
	private float roaring_charge_time = 8;
	private float hit_floor_duration = 3;
	private float roaring_duration = 3.5f;
	private float last_hit_floor_time;
	private float last_roaring_time;
	public int roaring_fire_count = 2;

	/// <summary>
	/// Rules out any attack while a hit-floor or roaring window is running, then checks in priority
	/// order. Example: passed_time 20, last hit floor at 9 and last attack at 16 give 11 ≥ 10 and 4
	/// &gt; 3, so a target within 7 units gets _HIT_FLOOR and the next 3 seconds return _NO_ATTACK.
	/// </summary>
	public virtual int is_attack_boss ()
	{
		int _attack_target;

		if (passed_time - last_hit_floor_time < hit_floor_duration) {
			_attack_target = _NO_ATTACK;
		} else if (passed_time - last_roaring_time < roaring_duration) {
			_attack_target = _NO_ATTACK;
		} else if (final_obj_distance <= 1.8f) {
			_attack_target = _NORMAL_MELEE;
		} else if (final_obj_distance <= 7 && passed_time - last_hit_floor_time >= hit_floor_charge_time && passed_time - last_attack_time > attack_inteval) {
			// The cooldown is stamped when the attack is chosen, because choosing it here already
			// passes the same gap check that Update uses.
			last_hit_floor_time = passed_time;
			_attack_target = _HIT_FLOOR;
		} else if (forward_up_bk != -1 && forward_up_bk != 0) {
			_attack_target = _WALL_UP;
		} else if (forward_bk != -1 && forward_bk != 0 && forward_up2_bk != 0) {
			_attack_target = _WALL_FRONT;
		} else if (final_obj_distance <= 25 && passed_time - last_roaring_time >= roaring_charge_time && passed_time - last_attack_time > attack_inteval) {
			last_roaring_time = passed_time;
			_attack_target = _ROARING;
		} else {
			_attack_target = _NO_ATTACK;
		}

		return _attack_target;
	}

	/// <summary>
	/// Never jumps during the first 3 seconds. After that it jumps when the knee-level block ahead
	/// is neither real_obj nor object, the block above the head is empty or an object, and it is
	/// not in melee; it also jumps whenever the current block is rotatable.
	/// </summary>
	public virtual bool is_jump ()
	{
		if (passed_time < 3)
			return false;

		if (jump_bk != -1 && jump_bk != 0) {
			if (!lordevan_block_util.is_real_obj (jump_bk) && !lordevan_block_util.is_object (jump_bk)) {
				if (up_bk == 0 || lordevan_block_util.is_object (up_bk)) {
					if (attack_target != _NORMAL_MELEE) {
						return true;
					}
				}
			}
		}
		
		if (lordevan_block_util.is_rotatable (current_bk)) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Each active frame refreshes the target, the block probes and the distance, then chooses and
	/// runs an attack; passed_time itself advances only in FixedUpdate.
	/// </summary>
	public virtual void Update ()
	{
		if (is_dead)
			return;
		
		//パフォーマンス調整
		//４フレーム間隔で上と正面のブロックを調べる
		//final_targetの更新を制限
		if (Time.frameCount % update_cycle != update_digit) {
			return;
		}

		set_final_target ();
		watch_block ();
		
		/*************Voice****************/
		
		if (passed_time - last_normal_voice_time > 10) {
			last_normal_voice_time = passed_time;
			audio.clip = normal_voice;
			audio.Play ();
		}
		
		/*************Voice****************/

		if (final_target_obj)
			final_obj_distance = (final_target_obj.transform.position - my_transform.position).magnitude;

		// A gunner's is_shooting is refreshed here and read by manage_shoot, is_stop_move and
		// FixedUpdate's facing.
		if (is_gunner)
			is_shooting = can_shoot_target ();
		if (is_boss) {
			attack_target = is_attack_boss ();
		} else {
			attack_target = is_attack ();
		}

		// The gap check also covers boss attacks, so one attack of any kind happens at most once
		// per attack_inteval.
		if (attack_target != _NO_ATTACK && passed_time - last_attack_time > attack_inteval) {

			float[] _bk_params = null;
			
			if (attack_target == _WALL_UP) {
				// chunk_damage gets a four-value array: 5 first, then the world position of the
				// block to hit.
				_bk_params = new float[4];
				_bk_params [0] = 5;
				_bk_params [1] = forward_up_bk_pos.x;
				_bk_params [2] = forward_up_bk_pos.y;
				_bk_params [3] = forward_up_bk_pos.z;
				lordevan_mine_controller.chunk_damage (_bk_params);
				
			} else if (attack_target == _WALL_FRONT) {
				_bk_params = new float[4];
				_bk_params [0] = 5;
				_bk_params [1] = forward_bk_pos.x;
				_bk_params [2] = forward_bk_pos.y;
				_bk_params [3] = forward_bk_pos.z;
				lordevan_mine_controller.chunk_damage (_bk_params);
				
			} else if (attack_target == _NORMAL_MELEE && final_target_obj) {
				// Melee damage is the float attack_damage sent through SendMessage; players also
				// get a direction signal pointing from the target toward this enemy.
				final_target_obj.SendMessage ("Damage", attack_damage);
				if (final_target_obj.tag == "Player")
					lordevan_mine_controller.static_go.SendMessage ("disp_damage_signal_by_pos", transform.position - final_target_obj.transform.position, SendMessageOptions.DontRequireReceiver);

			} else if (attack_target == _FIRE && final_target_obj) {
				// Fire spawns 1.5 units above the feet and aims 0.5 units above a satellite or 1
				// unit above any other target.
				GameObject _return_obj = Instantiate (prefab_fire, my_transform.position + new Vector3 (0, 1.5f, 0), my_transform.rotation) as GameObject;
				enemy_fire _enemy_fire = _return_obj.GetComponent (typeof(enemy_fire)) as enemy_fire;
				_enemy_fire.damage = attack_damage;
				if (final_target_obj.tag == "satellite") {
					_return_obj.transform.LookAt (final_target_obj.transform.position + new Vector3 (0, 0.5f, 0));
				} else {
					_return_obj.transform.LookAt (final_target_obj.transform.position + new Vector3 (0, 1f, 0));
				}
			}
			// Stamped for any chosen attack, including a melee or fire choice that did nothing
			// because the target was gone.
			last_attack_time = passed_time;
			if (animator) {
				// FixedUpdate clears is_attack once the animator reaches an attack state, so each
				// attack plays once.
				animator.SetBool ("is_attack", true);
				if (is_boss) {
					animator.SetInteger ("attack_type", get_attack_type (attack_target));
				}
			}
		}

		if (is_gunner)
			manage_shoot ();		
	}

	/// <summary>
	/// Maps _ROARING to 2, _HIT_FLOOR to 1 and every other code to 0 for the animator.
	/// </summary>
	public virtual int get_attack_type (int p_attack_target)
	{
		if (p_attack_target == _ROARING) {
			return 2;
		} else if (p_attack_target == _HIT_FLOOR) {
			return 1;
		} else {
			return 0;
		}
	}

	//shoot
	public float shoot_interval = 0.5f;
	/// <summary>
	/// The interval, magazine, reload and range fields drive manage_shoot and can_shoot_target;
	/// shoot_range_min holds a gunner still while it reloads close to the target.
	/// </summary>
	private float last_shoot_time;
	public int shoot_mag_size = 3;
	private int shoot_mag = 3;

	public float reload_duration = 3;
	private float last_reload_time;

	public float shoot_range = 20;
	public float shoot_range_min = 7;

	public int shoot_prefab_index;

	/// <summary>
	/// Fires while the magazine has rounds and the target is visible, then reloads for
	/// reload_duration. Example: a magazine of 3 with an interval of 0.5 fires 3 shots about half a
	/// second apart, then waits 3 seconds and refills. Update calls this only on its active frames,
	/// so real spacing rounds up to that cadence.
	/// </summary>
	public virtual void manage_shoot ()
	{
		if (Network.isClient && is_rocket_mode)
			return;
		
		if (shoot_mag > 0) {
			if (is_shooting && passed_time - last_shoot_time > shoot_interval) {
				if (shoot_mag > 0) {
					if (is_rocket_mode) {
						shoot_rocket ();
					} else {
						shoot_bullet ();
					}
				
					last_shoot_time = passed_time;
					shoot_mag--;
				
					if (shoot_mag <= 0) {
						last_reload_time = passed_time;
						animator.SetBool ("is_reload", true);
						// The server mirrors reload start and end to clients, which do not run
						// this cycle for rocket gunners.
						if (Network.isServer)
							networkView.RPC ("rpc_start_reload_anim", RPCMode.Others);

					}
				}
			}
		} else {
			if (passed_time - last_reload_time > reload_duration) {
				shoot_mag = shoot_mag_size;
				animator.SetBool ("is_reload", false);
				if (Network.isServer)
					networkView.RPC ("rpc_end_reload_anim", RPCMode.Others);
			}

		}
	}

	/// <summary>
	/// True when the last can_shoot_target check found a clear line to a player.
	/// </summary>
	bool is_shooting;
	bool is_shoot;
	bool is_crouch;

	int weapon_type;
	int direction_type;

	/// <summary>
	/// Spawn point for bullets, rockets and roaring fire; it must be set for gunners and bosses.
	/// </summary>
	public Transform shoot_point;


	/// <summary>
	/// Clients take this flag from the server only when is_local_stop_management returns false.
	/// </summary>
	[RPC] public virtual
	void rpc_stop_move ()
	{		
		stop_move_flg = true;
	}
	
	[RPC] public virtual
	void rpc_start_move ()
	{
		
		stop_move_flg = false;
	}
	
	/// <summary>
	/// Mirrors the server's reload animation on clients.
	/// </summary>
	[RPC] public virtual
	void rpc_start_reload_anim ()
	{
		animator.SetBool ("is_reload", true);
	}
	
	[RPC] public virtual
	void rpc_end_reload_anim ()
	{
		animator.SetBool ("is_reload", false);
	}
	
	
	/// <summary>
	/// Spawns the bullet 0.2 units above shoot_point, aims it 1.1 units above the target's feet and
	/// gives it 0.7 times attack_damage; final_target_obj must be non-null.
	/// </summary>
	public virtual void shoot_bullet ()
	{
		GameObject _bullet_obj = Instantiate (lordevan_prefab_manager.SP.enemy_bullets [shoot_prefab_index], shoot_point.position + new Vector3 (0, 0.2f, 0), Quaternion.identity) as GameObject;
		_bullet_obj.transform.LookAt (final_target_obj.transform.position + new Vector3 (0, 1.1f, 0));
		
		lordevan_bullet_controller _bullet_con = _bullet_obj.GetComponent (typeof(lordevan_bullet_controller)) as lordevan_bullet_controller;
		_bullet_con.Damage = attack_damage * 0.7f;
	}
	
	
	/// <summary>
	/// The rocket gets 3 times attack_damage, an impulse of 40, a radius of 4 and layer 17; the
	/// server sends its prefab index, pose and impulse so clients spawn a matching rocket.
	/// </summary>
	public virtual void shoot_rocket ()
	{
		GameObject _bullet_obj = Instantiate (lordevan_prefab_manager.SP.enemy_bullets [shoot_prefab_index], shoot_point.position + new Vector3 (0, 0.2f, 0), Quaternion.identity) as GameObject;
		_bullet_obj.transform.LookAt (final_target_obj.transform.position + new Vector3 (0, 1.1f, 0));
		
		_bullet_obj.layer = 17;
		RocketJs _rocket = _bullet_obj.GetComponent (typeof(RocketJs)) as RocketJs;
		_rocket.Damage = attack_damage * 3;
		_rocket.is_enemy_bullet = true;
		_rocket.impulseForce = 40;
		_rocket.Radius = 4;

		if (Network.isServer) {
			networkView.RPC ("rpc_shoot_rocket", RPCMode.Others, shoot_prefab_index, _bullet_obj.transform.position, _bullet_obj.transform.rotation, _rocket.impulseForce);
		}
	}


	[RPC] public virtual
	void rpc_shoot_rocket (int p_prefab_index, Vector3 p_pos, Quaternion p_rot, float p_force)
	{
		// An index out of range of enemy_bullets makes the call do nothing.
		if (p_prefab_index < 0 || p_prefab_index >= lordevan_prefab_manager.SP.enemy_bullets.Length)
			return;

		GameObject _bullet_obj = Instantiate (lordevan_prefab_manager.SP.enemy_bullets [p_prefab_index], p_pos, p_rot) as GameObject;
		
		// The copy is tagged other_shot, has its collider turned off, uses layer 17 and carries
		// 1.5 times this client's attack_damage.
		_bullet_obj.tag = "other_shot";
		_bullet_obj.collider.enabled = false;
		
		_bullet_obj.layer = 17;
		RocketJs _rocket = _bullet_obj.GetComponent (typeof(RocketJs)) as RocketJs;
		_rocket.Damage = attack_damage * 1.5f;
		_rocket.is_enemy_bullet = true;
		_rocket.impulseForce = p_force;
	}

	/// <summary>
	/// Set each moving step from is_stop_move, or on client rocket gunners by rpc_stop_move and
	/// rpc_start_move.
	/// </summary>
	public bool stop_move_flg;
 
	/// <summary>
	/// Spawns enemy_bullets entry 5 at the boss's feet, then runs do_explosion.
	/// </summary>
	public virtual void OnHitFloorAttack ()
	{
		Debug.Log ("OnHitFloorAttack");
		GameObject _obj = Instantiate (lordevan_prefab_manager.SP.enemy_bullets [5], my_transform.position, Quaternion.identity) as GameObject;
		
		do_explosion ();
	}
	
	/// <summary>
	/// Fires roaring_fire_count shots spread over 2.5 seconds, for example 2 shots 1.25 seconds
	/// apart, and stops early if the boss dies.
	/// </summary>
	public virtual IEnumerator shoot_roaring_fire ()
	{
		float _interval = 2.5f / roaring_fire_count;
		for (int i = 0; i < roaring_fire_count; i++) {
			if (is_dead)
				break;
			shoot_roaring_fire_bullet ();
			yield return new WaitForSeconds (_interval);
		}
		
		
	}
	
	/// <summary>
	/// Uses the same prefab as shoot_bullet but at half attack_damage, on layer 17, and aimed 1.1
	/// units above the target.
	/// </summary>
	public virtual void shoot_roaring_fire_bullet ()
	{
		GameObject _bullet_obj = Instantiate (lordevan_prefab_manager.SP.enemy_bullets [shoot_prefab_index], shoot_point.position, Quaternion.identity) as GameObject;
		_bullet_obj.transform.LookAt (final_target_obj.transform.position + new Vector3 (0, 1.1f, 0));
		
		_bullet_obj.layer = 17;
		RocketJs _rocket = _bullet_obj.GetComponent (typeof(RocketJs)) as RocketJs;
		_rocket.Damage = attack_damage * 0.5f;
		_rocket.is_enemy_bullet = true;
	}
	
	
	
	/// <summary>
	/// Holds position in melee, and while shooting if rounds remain or the target is within
	/// shoot_range_min. Example: a gunner with an empty magazine at 10 units walks while it
	/// reloads, and at 5 units it stays put. The server sends an RPC only when the result differs
	/// from the current stop_move_flg.
	/// </summary>
	public virtual bool is_stop_move ()
	{
		if (attack_target == _NORMAL_MELEE) {
			if (Network.isServer) {
				if (!stop_move_flg)
					networkView.RPC ("rpc_stop_move", RPCMode.Others);
			}
			
			return true;
		} else if (is_shooting) {
						
			if (shoot_mag > 0 || final_obj_distance <= shoot_range_min) {
				if (Network.isServer) {
					if (!stop_move_flg)
						networkView.RPC ("rpc_stop_move", RPCMode.Others);
				}
				return true;
			}
		} 

		if (Network.isServer) {
			if (stop_move_flg)
				networkView.RPC ("rpc_start_move", RPCMode.Others);
		}
		
		return false;
	}

	/// <summary>
	/// Near the current waypoint, probes a point 0.2 units up and one unit along the flat direction
	/// to the next waypoint; if that cell is empty or an object, the current waypoint can be
	/// skipped. Requires path to be non-null.
	/// </summary>
	public virtual bool is_cut_enable ()
	{		
		//パフォーマンス調整
		//近い場所ならPathのNodeを直線で結んでも良いかを判定する
		if (currentWaypoint + 1 < path.vectorPath.Count &&
		    Vector3.Distance (my_transform.position, path.vectorPath [currentWaypoint]) < nextWaypointDistanceLong) {
			Vector3 _mid_point = my_transform.position + new Vector3 (0, 0.2f, 0) + new Vector3 (path.vectorPath [currentWaypoint + 1].x - path.vectorPath [currentWaypoint].x, 0, path.vectorPath [currentWaypoint + 1].z - path.vectorPath [currentWaypoint].z).normalized;
			int _bk = MyField.getCurrentBlock (_mid_point);
			if (_bk == -1 || _bk == 0 || lordevan_block_util.is_object (_bk))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Probes cells one unit toward target_pos on a flat direction at heights 0.4, 1.75, 2.75 and
	/// 0.2, plus the cell at 0.5 and the cell 2.5 units straight up. When target_pos is directly
	/// above or below, the direction normalizes to zero and the probes sit over the body.
	/// </summary>
	public virtual void watch_block ()
	{
		Vector3 _dir = new Vector3 (target_pos.x - my_transform.position.x, 0, target_pos.z - my_transform.position.z).normalized;
		
		forward_bk_pos = my_transform.position + new Vector3 (0, 0.4f, 0) + _dir;
		forward_up_bk_pos = my_transform.position + new Vector3 (0, 1.75f, 0) + _dir;
		forward_up2_bk_pos = my_transform.position + new Vector3 (0, 2.75f, 0) + _dir;
		jump_bk_pos = my_transform.position + new Vector3 (0, 0.2f, 0) + _dir;

		current_bk = MyField.getCurrentBlock (my_transform.position + new Vector3 (0, 0.5f, 0));
		forward_bk = MyField.getCurrentBlock (forward_bk_pos);
		forward_up_bk = MyField.getCurrentBlock (forward_up_bk_pos);
		forward_up2_bk = MyField.getCurrentBlock (forward_up2_bk_pos);
		jump_bk = MyField.getCurrentBlock (jump_bk_pos);
		up_bk = MyField.getCurrentBlock (my_transform.position + new Vector3 (0, 2.5f, 0));
	}


	/// <summary>
	/// Casts from 1 unit above the feet toward 1 unit above the target, within shoot_range,
	/// ignoring layers 16, 19, 29 and 30. It returns true only if the first hit is tagged Player or
	/// other_player, so satellites are never shot.
	/// </summary>
	public virtual bool can_shoot_target ()
	{
		if (final_target_obj && final_obj_distance <= shoot_range) {
			Vector3 _ray_start = my_transform.position + new Vector3 (0, 1, 0);
			Ray _ray = new Ray (_ray_start, final_target_obj.transform.position + new Vector3 (0, 1, 0) - _ray_start);
			RaycastHit _hit = new RaycastHit ();

			Vector3[] _ray_ps = new Vector3[2];

			if (Physics.Raycast (_ray, out _hit, shoot_range, -1 - (1 << 16) - (1 << 19) - (1 << 29) - (1 << 30))) {
				if (_hit.transform.tag == "Player" || _hit.transform.tag == "other_player") {
					// Backdating by one second lets the first shot fire at once, because it
					// exceeds the 0.5-second interval.
					if (!is_shooting)
						last_shoot_time = passed_time - 1;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Sent by the server on each moving physics step; clients snap to the server's pose and steer
	/// toward its waypoint.
	/// </summary>
	[RPC] public virtual
	void set_target_pos (Vector3 my_pos, Quaternion my_rot, Vector3 t_pos)
	{
	
		if (my_transform) {
			my_transform.position = my_pos;
			my_transform.rotation = my_rot;
			target_pos = t_pos;
		}
	}

	[RPC] public virtual
	void rpc_death (int p_death_weapon_id)
	{
		// Repeated calls do nothing after the first; the count and death effect then run in
		// FixedUpdate through the is_death_force flag set by play_ragdoll.
		if (!is_dead) {
			play_ragdoll ();
			hp = 0;
			is_dead = true;
			
			is_rpc_death = true;
			death_weapon_id = p_death_weapon_id;
		}
	}

	[RPC] public virtual
	void rpc_death_owner (NetworkPlayer ow, int destroy_point, int p_death_weapon_id)
	{
		// Only the killer's machine scores the kill. Strong enemies replace destroy_point with 2
		// or 3 and add that many minus one extra kill messages, so strong_amount 1.5 gives 3
		// points and 3 kill messages.
		if (ow == Network.player) {
			game_controller_obj.SendMessage ("increment_zombie_kills");
			if (is_strong) {
				if (strong_amount == 2)
					destroy_point = 2;
				else
					destroy_point = 3;
				for (int i = 0; i < destroy_point - 1; i++)
					game_controller_obj.SendMessage ("increment_zombie_kills");
			}
			lordevan_mine_controller.SP.increment_destroy_point (destroy_point, p_death_weapon_id, zombie_type);
		}
		
		rpc_death (p_death_weapon_id);
	}

	[RPC] public virtual
	void rpc_destroy_point (NetworkPlayer np, int dp)
	{
	}

	/// <summary>
	/// Called once per death from FixedUpdate; at zero remaining it clamps the count and tells the
	/// game controller the wave is clear.
	/// </summary>
	public virtual void decrement_zombie_count ()
	{
		exist_zombies_num--;
		if (is_boss) {
			exist_boss_num--;
			boss_killed_num++;
		}
		if (exist_zombies_num <= 0) {
			exist_zombies_num = 0;
			game_controller_obj.SendMessage ("all_zombies_cleared");
		}
		
		Debug.Log ("exist_zombies_num : " + exist_zombies_num);
	}
	
	/// <summary>
	/// Returns false only for client rocket gunners, whose stop flag comes from server RPCs.
	/// </summary>
	public virtual bool is_local_stop_management ()
	{
		if (Network.isClient && is_gunner && is_rocket_mode)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Each step advances passed_time and the dead-body counter. A dead enemy runs its one-off
	/// death handling; a live one checks the timeout, and on even steps follows the path, decides
	/// stopping, faces, animates and requests a new path.
	/// </summary>
	public virtual void FixedUpdate ()
	{
		passed_time += Time.deltaTime;
		frame_count++;
		check_death ();
		//死亡演出
		if (is_dead) {
			if (is_death_force) {
				decrement_zombie_count ();
				death_effect ();
				is_death_force = false;
			}

		} else {
			
			//パフォーマンス調整
			//自殺する時間を制限する
			if ((passed_time >= suicide_time && !is_boss) || my_transform.position.y <= -3) {
				play_ragdoll ();
				hp = 0;
				is_dead = true;
			}

			//パフォーマンス調整
			//フレーム２回に一回
			if (frame_count % 2 != 0)
				return;
			//パフォーマンス調整
			//サーバーのみ行う
			if (Network.isServer || Network.peerType == NetworkPeerType.Disconnected) {

				
				if (path == null) {
					//We have no path to move after yet
					return;
				}
				
				//プレイヤーのマップが更新された場合
				if (final_target_obj && currentWaypoint >= path.vectorPath.Count) {
					currentWaypoint = 0;
					seeker.StartPath (my_transform.position, final_target_obj.transform.position, OnPathComplete);
					return;
				}
				
				//パフォーマンス調整
				//近い場所ならPathのNodeを直線で結んでも良いかを判定する
				if (is_cut_enable ()) {
					// For anything but melee, advancing a waypoint ends the step, so steering uses
					// the new waypoint on the next even step.
					currentWaypoint++;
					
					if (attack_target != _NORMAL_MELEE)
						return;
					
				} else if (currentWaypoint < path.vectorPath.Count &&
			    		Vector3.Distance (my_transform.position, path.vectorPath [currentWaypoint]) < nextWaypointDistance) {
					//通常通り最も近いパスをとる．
					currentWaypoint++;
					
					if (attack_target != _NORMAL_MELEE)
						return;
				}
				
				// In melee, target_pos keeps its last value instead of following the path.
				if (attack_target != _NORMAL_MELEE)
					target_pos = path.vectorPath [currentWaypoint];

				if (Network.peerType != NetworkPeerType.Disconnected)
					networkView.RPC ("set_target_pos", RPCMode.Others, my_transform.position, my_transform.rotation, target_pos);
			}		
	
		
			//always go straight
			h = 0.5f;

			if (is_local_stop_management ())	
				stop_move_flg = is_stop_move ();	
			
			
			if (stop_move_flg) {
				v = 0;
			} else {
				v = 0.5f;
			}

			//「動かなくなるバグ」
			//対策オリジナルのスクリプトだとV値が１のとき降段(BLOCK==8)があった時に、鯛化するので、0.5にしておく
			if (current_bk != -1 && current_bk != 0 && !lordevan_block_util.is_real_obj (current_bk) && !lordevan_block_util.is_object (current_bk) && !lordevan_block_util.is_rotatable (current_bk)) {
				if (current_bk != 8)
					my_transform.position = new Vector3 (my_transform.position.x, my_transform.position.y + 1f, my_transform.position.z);
			}
			
			
			/////////////////////////画像コントローラー部/////////////////
			if (animator) {
				//クライアントの場合には、ターゲット座標は、ネットワーク経由で受け取ったターゲット座標を使う、但し移動はプレイヤーまでの距離
				if (!Network.isClient) {
					
					// During a hit-floor or roaring window the boss keeps its current facing.
					if(is_boss){
						if(passed_time - last_hit_floor_time < hit_floor_duration){
						}else if(passed_time - last_roaring_time < roaring_duration){
						}else{
							my_transform.LookAt (target_pos);
						}
					}else if (is_shooting) {
						my_transform.LookAt (final_target_obj.transform.position);
					} else {
						my_transform.LookAt (target_pos);
					}				
				} 

				// Zeroing the quaternion's x and then z leaves only yaw, so LookAt toward higher
				// or lower points cannot tilt the body.
				Quaternion _temp_rot = my_transform.rotation;
				_temp_rot.x = 0;
				my_transform.rotation = _temp_rot;

				Quaternion _temp_rot2 = my_transform.rotation;
				_temp_rot2.z = 0;
				my_transform.rotation = _temp_rot2;
				
				animator.SetFloat ("Speed", v);
				
				baseCurrentState = animator.GetCurrentAnimatorStateInfo (0);	
				baseNextState  = animator.GetNextAnimatorStateInfo(0);
				if (animator.layerCount > 1)
					otherMovesCurrentState = animator.GetCurrentAnimatorStateInfo (1);	

				if (baseCurrentState.IsName ("Base.Walk") || baseCurrentState.IsName ("Base.slow_walk")) {
					
					// The jump moves the body 0.05 units back from target_pos and adds an upward
					// force of 280; the horizontal term is multiplied by zero and adds nothing.
					if (is_jump () && !animator.GetBool ("Jump")) {
						animator.SetBool ("Jump", true);
						//ジャンプ速度を調整する
						my_transform.position = my_transform.position - (target_pos - my_transform.position).normalized * 0.05f;
						rigidbody.AddForce (Vector3.up * 280 + (target_pos - my_transform.position).normalized * 0);
						
					}

				} else if (baseCurrentState.IsName ("Base.Jump") && !animator.IsInTransition (0)) {
					animator.SetBool ("Jump", false);
					my_transform.Rotate (new Vector3 (0, h * Time.deltaTime * rotSpeed * 0.5f, 0));
					
					if (useCurves) {
						col.center = new Vector3 (0, animator.GetFloat ("ColliderY"), 0);
						col.height = animator.GetFloat ("ColliderHeight");
					}
				}		

				// Clearing is_hit once the hit state is reached lets the next hit start the
				// animation again.
				if (otherMovesCurrentState.IsName ("OtherMoves.hit")) {
					animator.SetBool ("is_hit", false);
				}
				
				if (is_boss) {
					if (otherMovesCurrentState.IsName ("OtherMoves.attack") 
						 || baseCurrentState.IsName ("Base.jump_attack")
						|| baseCurrentState.IsName ("Base.roaring")
						) {
						animator.SetBool ("is_attack", false);
					}
					// A walking boss also moves 0.4 units forward in local space on each even
					// physics step.
					if(baseCurrentState.IsName ("Base.Walk")){
						my_transform.Translate(Vector3.forward * 0.4f);
					}
				} else {
					if (otherMovesCurrentState.IsName ("OtherMoves.attack")) {
						animator.SetBool ("is_attack", false);
					}
				}
			}
			
			
			/////////////////////////画像コントローラー部/////////////////

			//ここで＞リセットしてパスの最初から始める
			currentWaypoint = 0;
			// A new path is requested on every step that gets this far; OnPathComplete swaps it in
			// when the search finishes.
			if (final_target_obj)
				seeker.StartPath (my_transform.position, final_target_obj.transform.position, OnPathComplete);
		}
	}
	/// <summary>
	/// Adds the animator's position delta, scaled by MoveSpeed, to the rigidbody and applies its
	/// rotation delta to the transform.
	/// </summary>
	public virtual void OnAvatarMove ()
	{
		GetComponent<Rigidbody>().position = GetComponent<Rigidbody>().position + animator.deltaPosition * MoveSpeed;
		my_transform.rotation = my_transform.rotation * animator.deltaRotation;
	}

	public virtual void check_death ()
	{
		if (hp <= 0) {
			destroy_counter++;
			// Before destroying, it drops this view's buffered RPCs when online and sends a
			// TargetMessage so the HUD lets go of the target.
			if (destroy_counter >= destroy_count) {
				if (Network.peerType != NetworkPeerType.Disconnected)
					Network.RemoveRPCs (networkView.viewID);
				ObjectMessage<TargetMessage>.SendMessage (gameObject, new TargetMessage (0, 0, 0));
				target_comp.clear_indicators ();
				Destroy (this.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Sends the burning effect only to other peers; this instance spawns nothing.
	/// </summary>
	public virtual void just_burn ()
	{
		if (Network.peerType != NetworkPeerType.Disconnected)
			networkView.RPC ("rpc_just_burn", RPCMode.Others);
	}
	
	
	[RPC] public virtual
	void rpc_just_burn ()
	{
		// Parenting makes the flames follow the body.
		GameObject _just_burn_obj = Instantiate (prefab_just_burning, this.transform.position, Quaternion.identity) as GameObject;
		_just_burn_obj.transform.parent = this.transform;
	}
	
	
	//ヘッドショット判定関数	
	public virtual bool is_head (float[] @params)
	{
		// Expects [damage, x, y, z]: with more than one element, indices 1 to 3 must hold the
		// world hit point. A point more than 1.2 units above the feet in local space counts as a
		// head hit, which doubles damage.
		if (@params.Length > 1 && @params [1] != null) {
			Vector3 _hit_point = my_transform.InverseTransformPoint (new Vector3 (@params [1], @params [2], @params [3]));
		
			if (_hit_point.y <= 1.2f) {
		
				return false;
			}
					
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Hits on dead enemies are ignored; the owner and weapon id go with the damage for scoring.
	/// </summary>
	public virtual void Damage (BulletMes b_mes)
	{
		if (is_dead)
			return;
		
		bool _is_head = is_head (b_mes.bullet_params);
		rpc_damage_owner (b_mes.bullet_params [0], false, b_mes.owner, b_mes.weapon_id, _is_head);
	}
	
	/// <summary>
	/// Hits without an owner go to rpc_damage, which scores the kill with weapon id 0.
	/// </summary>
	public virtual void Damage (float[] _param)
	{
		bool _is_head = is_head (_param);
		rpc_damage (_param [0], false, _is_head);
	}
	
	
	[RPC] public virtual
	void rpc_damage (float p_damage, bool is_rpc, bool p_is_head)
	{
		// Head doubling happens only on the receiving instance; the value sent on is already
		// doubled, and is_rpc stops it doubling again.
		if (p_is_head && !is_rpc)
			p_damage *= 2f;

		if(!is_rpc && p_damage >= 0)
			damage_ind.spawn_damage_ind (this.transform.position + new Vector3 (0, 1.5f, 0), (int)Mathf.Ceil (p_damage), p_is_head);
		
		// Negative damage only plays the death voice and stops here.
		if (damage_management (p_damage, is_rpc, false))
			return;
		
		//受け手に表示＠シリアライズする
		if (!is_rpc)
			MineGameController.disp_hit_signal ();
		
		//クライアントにも通知
		if (Network.peerType != NetworkPeerType.Disconnected && !is_rpc) {
			// When online, the local hit is sent to others as is_rpc, and only this instance goes
			// on to decide death; copies received by RPC return after changing hp.
			networkView.RPC ("rpc_damage", RPCMode.Others, p_damage, true, p_is_head);
		} else if (Network.peerType != NetworkPeerType.Disconnected) {
			return;
		}
		
		//HPが０になっていたら、死亡
		if (hp <= 0 && !is_dead) {
			play_ragdoll ();
			is_dead = true;
			int _destroy_point = 1;
			game_controller_obj.SendMessage ("increment_zombie_kills");
			if (is_strong) {
				if (strong_amount == 2)
					_destroy_point = 2;
				else
					_destroy_point = 3;
				for (int i = 0; i < _destroy_point - 1; i++)
					game_controller_obj.SendMessage ("increment_zombie_kills");
			}
			
			lordevan_mine_controller.SP.increment_destroy_point (_destroy_point, 0, zombie_type);
			
			//死んだのを知らせる
			if (Network.peerType != NetworkPeerType.Disconnected && !is_rpc) {
				// The buffered rpc_death carries death_weapon_id, which this path leaves
				// unchanged.
				networkView.RPC ("rpc_death", RPCMode.OthersBuffered, death_weapon_id);
			}
		}		
	}

	[RPC] public virtual
	void rpc_damage_owner (float p_damage, bool is_rpc, NetworkPlayer b_owner, int p_weapon_id, bool p_is_head)
	{
		// Follows the same flow as rpc_damage, but the hit signal shows only on the shooter's
		// machine and scoring goes to the shooter.
		if (p_is_head && !is_rpc)
			p_damage *= 2f;
		
		if(!is_rpc && p_damage >= 0)
			damage_ind.spawn_damage_ind (this.transform.position + new Vector3 (0, 1.5f, 0), (int)Mathf.Ceil (p_damage), p_is_head);
		
		if (damage_management (p_damage, is_rpc, true))
			return;
		
		//受け手に表示＠シリアライズする
		if (b_owner == Network.player)
			MineGameController.disp_hit_signal ();
		
		//クライアントにも通知
		if (Network.peerType != NetworkPeerType.Disconnected && !is_rpc) {
			networkView.RPC ("rpc_damage_owner", RPCMode.Others, p_damage, true, b_owner, p_weapon_id, p_is_head);
		} else if (Network.peerType != NetworkPeerType.Disconnected) {
			return;
		}
		
		//HPが０になっていたら、死亡
		if (hp <= 0 && !is_dead) {
			play_ragdoll ();
			is_dead = true;
			int _destroy_point = 1;
			int _owner_point = 0;
			death_weapon_id = p_weapon_id;
			
			// If the shooter is local, the kill is scored here and rpc_death is sent; otherwise
			// _owner_point becomes 1 and rpc_death_owner is sent so the shooter's machine scores
			// it.
			if (b_owner == Network.player) {
				game_controller_obj.SendMessage ("increment_zombie_kills");
				if (is_strong) {
					if (strong_amount == 2)
						_destroy_point = 2;
					else
						_destroy_point = 3;
					for (int i = 0; i < _destroy_point - 1; i++)
						game_controller_obj.SendMessage ("increment_zombie_kills");
				}
				
				lordevan_mine_controller.SP.increment_destroy_point (_destroy_point, p_weapon_id, zombie_type);
			} else {
				_owner_point = _destroy_point;
			}
			
			//死んだのを知らせる
			if (Network.peerType != NetworkPeerType.Disconnected && !is_rpc) {
				
				if (_owner_point == 0) {
					networkView.RPC ("rpc_death", RPCMode.OthersBuffered, death_weapon_id);
				} else {
					networkView.RPC ("rpc_death_owner", RPCMode.OthersBuffered, b_owner, _destroy_point, death_weapon_id);
				}
			}
		}		
	}

	/// <summary>
	/// Always spawns blood and plays a voice. It returns true only for negative damage, which
	/// callers treat as stop. Otherwise it subtracts hp, which may go below zero, updates the HUD
	/// ratio and starts the hit animation on non-bosses.
	/// </summary>
	public virtual bool damage_management (float p_damage, bool is_rpc, bool is_sentry)
	{
		//血まきパーティクルの生成
		Instantiate (blood_prefab, my_transform.position, my_transform.rotation);
		
		if (p_damage < 0) {
			audio.clip = death_voice;
			audio.Play ();
			return true;
		} else {
			audio.clip = damage_voice;
			audio.Play ();
			//受けた攻撃ダメージを減らす
			if (!is_rpc && !is_sentry) {
				hp -= p_damage;
			} else {
				hp -= p_damage;
			}

			target_comp.target_health = hp / max_hp;

			//ダメージモーションにする
			if (animator && !animator.GetBool ("is_hit")) {
				if (!is_boss)
					animator.SetBool ("is_hit", true);
			}
		}
		return false;
	}

	/// <summary>
	/// Removes the physics, capsule, animator and HUD components, turns on every child collider,
	/// and flags the death for FixedUpdate. The new tag also drops the body from "enemy" tag
	/// searches and from death_effect's exclusion test.
	/// </summary>
	public virtual void play_ragdoll ()
	{
		//ぬるぽ回避に必要、  
		Destroy (rigidbody);
		Destroy (col);
		Destroy (animator);
		Destroy (hud_target_comp);

		//コリジョンの有効化
		Component[] _cols = GetComponentsInChildren (typeof(Collider));
		foreach (Collider _col in _cols)
			_col.enabled = true;       
		is_death_force = true;

		gameObject.tag = "dead_player";
	}
	
	/// <summary>
	/// Keeps the candidate with the smallest squared distance: satellites for non-bosses, other
	/// players not on layer 8, then the local player when not on a dedicated server and not on
	/// layer 18. A later candidate wins only if strictly closer, and null results when no candidate
	/// qualifies. satellite_objs must be non-null for non-bosses.
	/// </summary>
	public virtual void set_final_target ()
	{
		GameObject[] _objs = lordevan_mine_controller.satellite_objs;
		
		GameObject _target_obj = null;
		float _dist = Mathf.Infinity;
		Vector3 my_pos = my_transform.position;
		Vector3 diff;
		float curDistance;

		if (!is_boss) {
			foreach (GameObject candidate in _objs) {
				if (candidate == null) {
					continue;
				}
				diff = candidate.transform.position - my_pos;
				curDistance = diff.sqrMagnitude;
				if (curDistance < _dist) {
					_target_obj = candidate;
					_dist = curDistance;
				}
			}
		}

		_objs = lordevan_mine_controller.other_player_objs;
		if (_objs != null) {
			foreach (GameObject candidate in _objs) {
				if (candidate == null || candidate.layer == 8) {
					continue;
				}						
				diff = candidate.transform.position - my_pos;
				curDistance = diff.sqrMagnitude;
				if (curDistance < _dist) {
					_target_obj = candidate;
					_dist = curDistance;
				}						
			}
		}
	
		//自分は、リスポーン状態じゃない
		if (!FmStatSharp.is_dedicated && lordevan_mine_controller.player_obj.layer != 18) {
			if (player_transform == null)
				player_transform = lordevan_mine_controller.player_obj.transform;

			diff = player_transform.position - my_pos;
			curDistance = diff.sqrMagnitude;
			if (curDistance < _dist) {
				_target_obj = lordevan_mine_controller.player_obj;
				_dist = curDistance;
			}
		}
				
		final_target_obj = _target_obj;
	}

	/// <summary>
	/// Radius sets the reach of the death push and the AddExplosionForce radius; DamageRadius sets
	/// the damage reach. Example: at 3 units with a DamageRadius of 6, the multiplier is 0.5,
	/// giving 5 damage with ExpDamage 10 or 2.5 to a player without a rigidbody.
	/// </summary>
	public float Radius = 1;
	public float DamageRadius = 6;

	/// <summary>
	/// Runs once per death from FixedUpdate, choosing the skin swap or the push, the TNT and poison
	/// effects, and a random drop.
	/// </summary>
	public virtual void death_effect ()
	{
		
		if (death_weapon_id == 116) {
			Transform chara_mesh_trans = transform.Find ("CharacterMesh");
			SkinnedMeshRenderer _mesh_renderer = chara_mesh_trans.GetComponent (typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
			_mesh_renderer.material = lordevan_material_manager.SP.chara_skins [7];
		} else {
			Collider[] _colliders = Physics.OverlapSphere (transform.position, Radius);
			foreach (Collider _col in _colliders) {
				if (_col.rigidbody && _col.tag != "enemy") {
					_col.rigidbody.AddForce (Vector3.up * 1500);
				}
			}
		}
		
		
		
		//TNT Effect
		if (is_tnt && !(passed_time >= suicide_time)) {
			exp_effect ();
		}

		if (is_poison && !(passed_time >= suicide_time)) {
			poison_effect ();
		}

		float random = UnityEngine.Random.Range (0f, 1f);
		
		// A roll above 0.75 drops ammo, one above 0.65 drops health, and one at or below 0.003
		// drops the call item. Example: 0.7 gives health, 0.5 gives nothing.
		if (random > 0.75f) {
			Instantiate (prefab_ammo, my_transform.position + new Vector3 (0, 1, 0), my_transform.rotation); 
		} else if (random > 0.65f) {
			Instantiate (prefab_health, my_transform.position + new Vector3 (0, 1, 0), my_transform.rotation);
		} else if (random <= 0.003f) {
			Instantiate (lordevan_mine_controller.SP.i_prefabTitanCallItem, my_transform.position + new Vector3 (0, 1, 0), my_transform.rotation); 
			
		}
	}

	/// <summary>
	/// Spawns the explosion and three enemy_bullets entry 2 objects around the body, then destroys
	/// the object at once unless the death came by RPC.
	/// </summary>
	public virtual void poison_effect ()
	{
		Instantiate (exp_prefab, my_transform.position, my_transform.rotation);
		Instantiate (lordevan_prefab_manager.SP.enemy_bullets [2], my_transform.position + new Vector3 (0, 0, 0.2f), my_transform.rotation);
		Instantiate (lordevan_prefab_manager.SP.enemy_bullets [2], my_transform.position + new Vector3 (0.2f, 0, -0.1f), my_transform.rotation);
		Instantiate (lordevan_prefab_manager.SP.enemy_bullets [2], my_transform.position + new Vector3 (-0.2f, 0, -0.2f), my_transform.rotation);
		
		if (is_rpc_death)
			return;
		
		if (Network.peerType != NetworkPeerType.Disconnected)
			Network.RemoveRPCs (networkView.viewID);
		Destroy (this.gameObject);
	}
	
	/// <summary>
	/// Explodes, then drops buffered RPCs, releases the HUD target and destroys the object without
	/// waiting for check_death.
	/// </summary>
	public virtual void exp_effect ()
	{
		do_explosion ();
		
		if (Network.peerType != NetworkPeerType.Disconnected)
			Network.RemoveRPCs (networkView.viewID);
		ObjectMessage<TargetMessage>.SendMessage (gameObject, new TargetMessage (0, 0, 0));
		target_comp.clear_indicators ();
		Destroy (this.gameObject);
	}
	
	/// <summary>
	/// The effect shows on every instance, but damage, forces and block damage only apply where the
	/// death was not received by RPC.
	/// </summary>
	public virtual void do_explosion ()
	{
		//爆発
		//爆発Effect
		Instantiate (exp_prefab, my_transform.position, my_transform.rotation);
		
		//rpc死亡の場合は計算無し
		if (is_rpc_death)
			return;
		
		Collider[] _colliders = Physics.OverlapSphere (my_transform.position, DamageRadius);
		
		float _damage_multi;
		float _dist;
		foreach (Collider _col in _colliders) {
			float _up_force = UpForce;
			// A ray from each collider back to the center that hits something removes the up
			// force; if that hit is on layer 0 the collider is skipped entirely.
			Ray _ray = new Ray (_col.transform.position, my_transform.position - _col.transform.position);
			RaycastHit _ray_hit = new RaycastHit ();

			_dist = Vector3.Distance (my_transform.position, _col.transform.position);
			if (Physics.Raycast (_ray, out _ray_hit, _dist)) {
				_up_force = 0;
				
				if (_ray_hit.collider == null || _ray_hit.collider.gameObject.layer == 0)
					continue;
			}

			if (_col.rigidbody) {
				// Rigidbodies on layers 29 and 15 are pushed but not damaged; the others get a
				// float[] Damage message with linear falloff.
				if (_col.gameObject.layer != 29 && _col.gameObject.layer != 15) {				
					_damage_multi = 1 - Vector3.Distance (my_transform.position, _col.transform.position) / DamageRadius;

					float[] p = new float[1];
					p [0] = _damage_multi * ExpDamage;
					_col.gameObject.SendMessage ("Damage", p, SendMessageOptions.DontRequireReceiver);
				}

				_col.rigidbody.AddExplosionForce (Force, my_transform.position, Radius, _up_force);
				
			} else {
				// Non-rigidbody colliders are hurt only when they have a vp_FPSController; they
				// take half the falloff damage as a plain float and get camera shake and a
				// direction signal.
				var damageable = _col.GetComponent (typeof(vp_FPSController)) as vp_FPSController;
				if (damageable) {
					_damage_multi = (1 - Vector3.Distance (my_transform.position, _col.transform.position) / DamageRadius) * 0.5f;				
					vp_FPSCamera _fps_cam = _col.GetComponentInChildren (typeof(vp_FPSCamera)) as vp_FPSCamera;
					if (_fps_cam) {
						_fps_cam.DoBomb (_damage_multi * CameraShake);
						lordevan_mine_controller.static_go.SendMessage ("disp_damage_signal_by_pos", my_transform.position - _col.gameObject.transform.position, SendMessageOptions.DontRequireReceiver);
					}
					
					_col.gameObject.SendMessage ("Damage", _damage_multi * ExpDamage, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		// Floors the position to a block cell and damages it plus 18 neighbours, the 6 face and 12
		// edge cells but no corners, each with the value 30.
		Vector3 _bl_pos = new Vector3 (Mathf.Floor (my_transform.position.x), Mathf.Floor (my_transform.position.y), Mathf.Floor (my_transform.position.z));
		int bk = 30;
		lordevan_mine_controller.chunk_damage (bk, _bl_pos);
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (1, 0, 0));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (-1, 0, 0));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (0, 1, 0));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (0, -1, 0));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (0, 0, 1));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (0, 0, -1));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (1, 1, 0));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (1, -1, 0));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (-1, 1, 0));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (-1, -1, 0));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (0, 1, 1));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (0, -1, 1));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (0, 1, -1));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (0, -1, -1));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (1, 0, 1));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (-1, 0, 1));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (1, 0, -1));
		lordevan_mine_controller.chunk_damage (bk, _bl_pos + new Vector3 (-1, 0, -1));
	}
	
	/// <summary>
	/// Replaces any voice or hit sound playing on the same AudioSource.
	/// </summary>
	public virtual void play_sound (AudioClip p_clip)
	{
		audio.clip = p_clip;
		audio.Play ();
	}
	
	 
}

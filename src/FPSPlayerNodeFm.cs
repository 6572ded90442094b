/*
 * Holds one player's per-match record: identity, score counters, spawn and readiness state, and a
 * sentry placement counter. The static check_sentry_count finds a player in
 * lordevan_mine_controller.playerList and both tests and uses up that player's single sentry in
 * one call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FPSPlayerNodeFm
{
	public string playerName;

	public NetworkPlayer networkPlayer;

	public NetworkViewID player_view_id;

	public float health = 1;

	public int kills;

	public int zombie_kills;

	public int kills_max;

	public int kills_sum;

	public int deaths;

	public GameObject player_score_line_obj;

	public GameObject player_obj;

	public int score;

	public float last_dead_time;

	public bool is_ready;

	public int sk0;

	public int sk1;

	public int sk2;

	public int sk3;

	public int sk4;

	public int sk5;

	public int vote_map;

	public int color_id;

	public int health_obj_index;

	public float connected_round_time;

	public Vector3 init_spawn_pos = Vector3.zero;

	public bool init_pos_detected;

	public bool init_load_done;

	public int gates;

	public float last_game_time;

	public float gate_score;

	public float finish_time;

	public int put_count_setry;

	public virtual void increment_sentry_count()
	{
		put_count_setry++;
	}

	/// <summary>
	/// True only while the counter is zero, which limits each node to one sentry.
	/// </summary>
	public virtual bool can_put_sentry()
	{
		return put_count_setry == 0;
	}

	public static bool check_sentry_count(NetworkPlayer nplayer)
	{
		using (List<FPSPlayerNodeFm>.Enumerator enumerator = lordevan_mine_controller.playerList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				FPSPlayerNodeFm current = enumerator.Current;
				// The first matching node decides, and its counter rises only when the answer is
				// true.
				if (current.networkPlayer == nplayer)
				{
					if (current.can_put_sentry())
					{
						current.increment_sentry_count();
						return true;
					}
					else
					{
						return false;
					}
				}
			}
		}
		// A player with no node in the list is not limited and gets true.
		return true;
	}
}

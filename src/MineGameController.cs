using System;
using UnityEngine;

[Serializable]
public class MineGameController
{
	public static bool is_multiplayer;

	public static int hit_signal_count;

	// A hit on an enemy shows the hit signal on the HUD.
	public static void disp_hit_signal()
	{
		MineGameController.hit_signal_count++;
		if (lordevan_mine_controller.static_go) lordevan_mine_controller.static_go.SendMessage("disp_hit_signal", SendMessageOptions.DontRequireReceiver);
	}
}

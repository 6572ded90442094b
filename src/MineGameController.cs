using System;
using UnityEngine;

[Serializable]
public class MineGameController
{
	public static bool is_multiplayer;

	// A hit on an enemy shows the hit signal on the HUD.
	public static void disp_hit_signal()
	{
		if (lordevan_mine_controller.static_go) lordevan_mine_controller.static_go.SendMessage("disp_hit_signal", SendMessageOptions.DontRequireReceiver);
	}
}

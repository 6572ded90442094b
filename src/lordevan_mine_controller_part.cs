using System;
using UnityEngine;

public partial class lordevan_mine_controller : MonoBehaviour
{
	// Seconds as minutes and seconds: 90 gives "1:30".
	public static string get_time_text(float p_time)
	{
		int seconds = Mathf.FloorToInt(p_time);
		return (seconds / 60).ToString() + ":" + (seconds % 60).ToString("00");
	}
}

// Stands in for MultiplayerFunctions of the networking helper kit (a third-party asset): the members the game calls.
using UnityEngine;

public class MultiplayerFunctions : MonoBehaviour
{
	public static MultiplayerFunctions SP;

	public virtual void Awake()
	{
		SP = this;
	}

	public virtual void UnregisterHost()
	{
		Debug.Log("UnregisterHost");
	}
}

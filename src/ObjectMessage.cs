using System;
using UnityEngine;

// A typed message to an object: its components' OnObjectMessage for that type receive it.
[Serializable]
public class ObjectMessage<T>
{
	public static void SendMessage(GameObject p_obj, T p_message)
	{
		p_obj.SendMessage("OnObjectMessage", p_message, SendMessageOptions.DontRequireReceiver);
	}
}

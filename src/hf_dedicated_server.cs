/*
 * Starts a dedicated server: drops persistent objects kept from earlier scenes, reads command-line
 * switches into FmStatSharp, marks the process dedicated, mutes audio and opens multiplayer_menu.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class hf_dedicated_server : MonoBehaviour
{
	public virtual void Start()
	{
		GameObject persistent_obj = GameObject.Find("Multiplayer_persistent");
		if (persistent_obj)
			Destroy(persistent_obj);
		persistent_obj = GameObject.Find("Persistent");
		if (persistent_obj)
			Destroy(persistent_obj);
		exe_command_line_server();
		FmStatSharp.is_dedicated = true;
		AudioListener.volume = 0;
		Application.LoadLevel("multiplayer_menu");
	}

	public virtual void Update()
	{
	}

	public virtual void exe_command_line_server()
	{
		string[] m_args = Environment.GetCommandLineArgs();
		// Known switches are -nog alone and -port, -name, -passwd and -maxp with a value. After a
		// valued switch the index skips that value, so in "-port 7000" the 7000 is never tested as
		// a switch. A valued switch at the end of the list is ignored, and unknown arguments are
		// only logged.
		for (int i = 0; i < m_args.Length; i++)
		{
			Debug.Log("_args[" + i + "] = " + m_args[i]);
			if (m_args[i] == "-nog")
			{
				FmStatSharp.is_batch_mode = true;
				Debug.Log("batchmode");
			}
			else
			{
				if (m_args[i] == "-port" && i + 1 < m_args.Length)
				{
				  FmStatSharp.server_port = UnityBuiltins.parseInt(m_args[i + 1]);
					Debug.Log("port : " + m_args[i + 1]);
					i++;
				}
				else
				{
					if (m_args[i] == "-name" && i + 1 < m_args.Length)
					{
						FmStatSharp.server_name = m_args[i + 1];
						Debug.Log("name : " + m_args[i + 1]);
						i++;
					}
					else
					{
						if (m_args[i] == "-passwd" && i + 1 < m_args.Length)
						{
							FmStatSharp.server_password = m_args[i + 1];
							Debug.Log("passwd : ****");
							i++;
						}
						else
						{
							if (m_args[i] == "-maxp" && i + 1 < m_args.Length)
							{
								FmStatSharp.server_player_max = UnityBuiltins.parseInt(m_args[i + 1]);
								Debug.Log("max player : " + m_args[i + 1]);
								i++;
							}
						}
					}
				}
			}
		}
	}
}

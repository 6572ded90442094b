// The start. It does the engine's part and no more: makes the objects of the first scene,
// menu_home, runs frames, and hands each line typed on standard input to that scene as a button
// press (the line names a handler). Given arguments (-nog -port N -name S -passwd P -maxp M), the
// first scene is instead a dedicated build's boot scene: an object with hf_dedicated_server, and
// frames run in real time until the process is stopped. The scenes of Scenes.make are made when
// the game loads them; for any other scene this says which and goes on with the objects that were kept.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class MenuHome
{
	// The objects of menu_home: the MenuController and what its fields point at.
	public static GameObject make()
	{
		GameObject controller = new GameObject("MenuController");
		controller.SetActive(false);
		controller.AddComponent<AudioSource>();
		hf_menu_audio audio = controller.AddComponent<hf_menu_audio>();
		audio.se_alert = new AudioClip { name = "se_alert" };
		audio.se_menu = new AudioClip { name = "se_menu" };
		audio.se_screen_change = new AudioClip { name = "se_screen_change" };
		audio.se_purchase = new AudioClip { name = "se_purchase" };
		hf_home_controller home = controller.AddComponent<hf_home_controller>();
		home.root_anim_obj = new GameObject("home_root", typeof(Animation));
		home.root_anim_obj2 = new GameObject("Qmatch_root", typeof(Animation));
		home.root_anim_obj3 = new GameObject("wipe", typeof(Animation));
		home.root_anim_obj4 = new GameObject("com_btn_back", typeof(Animation));
		home.root_anim_obj5 = new GameObject("home_root5", typeof(Animation));
		home.back_button_obj = new GameObject("back_button");
		controller.AddComponent<hf_menu_controller>();
		controller.AddComponent<hf_audio_setting>();
		controller.SetActive(true);
		return controller;
	}

	// A button press as Unity's button events send it: the handler by name, a coroutine started as one.
	public static void press(string handler)
	{
		GameObject controller = GameObject.Find("MenuController");
		if (controller == null)
		{
			Console.WriteLine("no object of this scene takes " + handler);
			return;
		}
		controller.SendMessage(handler);
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		EngineHost.level_loaded += level =>
		{
			if (!Scenes.make(level)) Console.WriteLine("scene " + level + " is not written; going on with the objects that were kept");
		};
		if (args.Length > 0)
		{
			// A dedicated server runs by itself, frame after frame in real time, until the process is stopped.
			new GameObject("Boot", typeof(hf_dedicated_server));
			Stopwatch clock = Stopwatch.StartNew();
			while (true)
			{
				Thread.Sleep(16);
				EngineHost.Frame((float)clock.Elapsed.TotalSeconds);
				clock.Restart();
			}
		}
		Application.LoadLevel("menu_home");
		EngineHost.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			MenuHome.press(line);
			EngineHost.Frames(60);
		}
		EngineHost.Quit();
	}
}

using System;
using UnityEngine;
using System.Collections;
using System.IO;

[Serializable]
public class test_take_screenshot : MonoBehaviour {

	/// <summary>
	/// Output size in pixels; defaults to 1136 by 640.
	/// </summary>
	public int sc_width;
	public int sc_height;

	
	public test_take_screenshot()
	{
		sc_width = 1136;
		sc_height = 640;
	}

	public virtual void Start ()
	{
		// Kept across scene loads so screenshots work in every scene.
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}
	
	public virtual void Update ()
	{
		if (Input.GetKeyUp(KeyCode.P))
		{
			Capture2("sc" + sc_width.ToString() + "x" + sc_height.ToString() + DateTime.Now.ToString("-MM-dd-yyyy--hh-mm-ss"));
			
			// At 2208 by 1242 two more sizes are also saved from the same frame.
			if (sc_width == 2208 && sc_height == 1242){
				StartCoroutine(Capture2("sc" + "1136" + "x" + "640" + DateTime.Now.ToString("-MM-dd-yyyy--hh-mm-ss"), 1136, 640));
				StartCoroutine(Capture2("sc" + "1334" + "x" + "750" + DateTime.Now.ToString("-MM-dd-yyyy--hh-mm-ss"), 1334, 750));
			}
		}
	}
	
	/// <summary>
	/// Saves at the current screen size, without the resize used by Capture2.
	/// </summary>
	public virtual IEnumerator Capture (string filePath)
	{
		// NOTE: this MUST be called inside a coroutine!
	    yield return new WaitForEndOfFrame(); 
	    // Read after WaitForEndOfFrame so the rendered frame is complete.
	    int width = Screen.width;
	    int height = Screen.height;
	    Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
		// Read screen contents into the texture
	    tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
	    tex.Apply();
		// Encode texture into PNG
		byte[] bytes = tex.EncodeToPNG();
	    // The PNG bytes are already copied, so the texture can be freed before writing.
	    Destroy(tex);
		// For testing purposes, also write to a file in the project folder
		File.WriteAllBytes(filePath, bytes);
	}
	 

	/// <summary>
	/// Uses the sc_width by sc_height fields as the target size.
	/// </summary>
	public virtual  void  Capture2 ( string  filePath  )
	{
		//size screenshot
		StartCoroutine(Capture2 (filePath, sc_width, sc_height));
	}

	/// <summary>
	/// Grabs the full screen at the end of the frame, scales it to p_width by p_height, and writes
	/// filePath plus ".png".
	/// </summary>
	public virtual  IEnumerator  Capture2 ( string  filePath , int p_width , int  p_height  )
	{
		yield return new WaitForEndOfFrame();
		//take screenshot on normal image
		Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
		//set file screenshot to bilinear
		TextureScale.Bilinear (tex, p_width, p_height);
		//convert texture to png
		tex.Apply ();
		byte[] bytes = tex.EncodeToPNG();
		Destroy(tex);
		//save file in png
		FileStream fs = File.Open(LordevanDataManager.get_file_name(filePath+".png"), FileMode.Create);
		BinaryWriter writer = new BinaryWriter(fs);
		
		writer.Write(bytes);
		
		// Closing the stream also ends the writer's output.
		fs.Close();
	}
	
}

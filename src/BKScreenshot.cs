/*
 * Captures the screen after an optional delay and scales it down to 256 pixels wide. It saves the
 * result as SavedScreen.png one folder above Application.persistentDataPath. CachedScreenshot
 * reads the same file back as a texture, or returns null when none has been saved.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class BKScreenshot : BFMonobehaviorSingleton<BKScreenshot>
{
	[SerializeField]
	private Camera Camera;
	
	public Texture2D CachedScreenshot
	{
		get
		{
			string filePath = Application.persistentDataPath + "/../SavedScreen.png";
			if (File.Exists(filePath))
			{
				byte[] bytes = File.ReadAllBytes(filePath);
				// The 2x2 size is a placeholder, because LoadImage resizes the texture to the
				// PNG's real dimensions.
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				tex.Apply();
				return tex;
			}
			else
			{
				return null;
			}
		}
	}
	
	public void Take()
	{
		TakeInSeconds(0);
	}
	
	public void TakeInSeconds(int seconds)
	{
		StartCoroutine(WaitAndTakeNew(seconds));
	}
	
	IEnumerator WaitAndTakeNew(int seconds)
	{
		yield return new WaitForSeconds(seconds);
		// Waiting for the end of the frame lets ReadPixels capture a fully rendered frame.
		yield return new WaitForEndOfFrame();
		
		Debug.Log("***Screenshot*** taking");
		
		Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
		if(screenshot.width > 256)
		{
			// Height is scaled to keep the aspect ratio: a 1024x768 screen becomes 256x192.
			BFTextureScale.Bilinear(screenshot, 256, (int)((256.0 / (float)Screen.width) * Screen.height));
		}
		string path = Application.persistentDataPath + "/../SavedScreen.png";
		File.WriteAllBytes(path, screenshot.EncodeToPNG());
		Destroy(screenshot);
		
		Debug.Log("***Screenshot*** ***+ Texture written to path " + path);
	}	
}

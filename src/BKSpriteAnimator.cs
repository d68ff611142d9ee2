using UnityEngine;

// Shows the frames named in FrameNames one after another on the BKSprite beside it.
public class BKSpriteAnimator : MonoBehaviour
{
	private const float kFrameDuration = 0.15f;

	public string[] FrameNames { get; set; }

	private int CurrentFrame;
	private float FrameTime;

	public void ReloadFrames()
	{
		CurrentFrame = 0;
		FrameTime = 0;
		ShowCurrentFrame();
	}

	void Update()
	{
		if (FrameNames == null)
		{
			return;
		}
		FrameTime += Time.deltaTime;
		while (FrameTime >= kFrameDuration)
		{
			FrameTime -= kFrameDuration;
			CurrentFrame = (CurrentFrame + 1) % FrameNames.Length;
			ShowCurrentFrame();
		}
	}

	private void ShowCurrentFrame()
	{
		GetComponent<BKSprite>().ReloadWithName(FrameNames[CurrentFrame]);
	}
}

using UnityEngine;
using UnityEngine.UI;

// A bar that shows a progress from 0 to 1 on the Image beside it; AnimateProgress runs it from one
// value to another in a second.
public class BFUIProgressBar : MonoBehaviour
{
	private float _CurrentProgress;
	private float AnimationFrom;
	private float AnimationTo;
	private float AnimationTime = 1;

	void Update()
	{
		if (AnimationTime < 1)
		{
			AnimationTime += Time.deltaTime;
			_CurrentProgress = Mathf.Lerp(AnimationFrom, AnimationTo, AnimationTime);
		}
	}

	public float CurrentProgress
	{
		get { return _CurrentProgress; }
		set
		{
			AnimationTime = 1;
			_CurrentProgress = value;
		}
	}

	public bool Visible
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	public Color color
	{
		get { return TheImage.color; }
		set { TheImage.color = value; }
	}

	private Image TheImage
	{
		get
		{
			Image image = GetComponent<Image>();
			if (image == null)
			{
				image = gameObject.AddComponent<Image>();
			}
			return image;
		}
	}

	public void AnimateProgress(float from, float to)
	{
		_CurrentProgress = AnimationFrom = from;
		AnimationTo = to;
		AnimationTime = 0;
	}
}

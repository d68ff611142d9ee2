using UnityEngine;
using UnityEngine.UI;

// A bar that shows a progress from 0 to 1; AnimateProgress runs it from one value to another.
public class BFUIProgressBar : MonoBehaviour {

	private const float kAnimationDuration = 1f;

	private Image _Image;
	private float _CurrentProgress;
	private bool IsAnimating;
	private float AnimationFrom;
	private float AnimationTo;
	private float AnimationTime;

	private Image TheImage {
		get {
			if(_Image == null) {
				_Image = GetComponent<Image>();
				if(_Image == null) {
					_Image = gameObject.AddComponent<Image>();
				}
			}
			return _Image;
		}
	}

	void Awake() {
		_Image = TheImage;
	}

	void Update() {
		if(!IsAnimating) {
			return;
		}
		AnimationTime += Time.deltaTime;
		float t = Mathf.Min(AnimationTime / kAnimationDuration, 1f);
		_CurrentProgress = AnimationFrom + (AnimationTo - AnimationFrom) * t;
		if(t >= 1f) {
			IsAnimating = false;
		}
	}

	public float CurrentProgress {
		get { return _CurrentProgress; }
		set {
			IsAnimating = false;
			_CurrentProgress = value;
		}
	}

	public bool Visible {
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	public Color color {
		get { return TheImage.color; }
		set { TheImage.color = value; }
	}

	public void AnimateProgress(float from, float to) {
		_CurrentProgress = from;
		AnimationFrom = from;
		AnimationTo = to;
		AnimationTime = 0;
		IsAnimating = true;
	}
}

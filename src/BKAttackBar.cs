/*
 * Runs a timing bar. The scope sprite sweeps back and forth along x between -108 and 108, its
 * speed depends on its distance from the centre, and its y follows a fixed curve of that distance.
 * StartWithSpeed fades the bar in and starts the sweep, Stop grades the scope's current distance
 * from the centre, and Disable fades the bar out.
 */
using UnityEngine;

public class BKAttackBar : MonoBehaviour {

	public enum AttackResult {

		AttackResult_Basic,
		AttackResult_Medium,
		AttackResult_Strong,
		AttackResult_Disabled
	}

	private float Dx { get; set; }
	private float Dsign { get; set; }
	private float Speed { get; set; }
	private bool IsEnabled { get; set; }


	const float kMaxX = 108f;
	const float kMaxXTwice = 216f;
	const float kStrongThreshold = 10f;
	const float kMediumThreshold = 50f;
	const float kPt1_x = 0.0f;
	const float kPt2_x = 14.0f;
	const float kPt3_x = 55.0f;
	const float kPt4_x = 73.0f;
	const float kPt5_x = 88.0f;
	const float kPt6_x = 108f;

	const float kPt1_y = 22f;
	const float kPt2_y = 22f;
	const float kPt3_y = 9f;
	const float kPt4_y = 9f;
	const float kPt5_y = -3.0f;
	const float kPt6_y = -3.0f;

	const float kPt23_dxdy = -0.31707317f; // (-13/41 = 9 - 22) :  (14-55)
	const float kPt34_dxdy = -0.0f;
	/// <summary>
	/// The curve drops from 9 to -3 between x 73 and 88: -12 / 15 = -0.8.
	/// </summary>
	const float kPt45_dxdy = -0.80f;


	[SerializeField]
	private BKSprite Scope;

	[SerializeField]
	private BKSprite AttackBarBG;

	public BKAttackBar() {
		Dx = 0f;
		Dsign = 1f;
		Speed = BKConstants.KAttackBarBaseSpeed;
	}

	// Use this for initialization
	void Start () {

	}
	

	// Update is called once per frame
	void Update () {
		float dt = Time.deltaTime;

		// Dx comes from the previous frame. Past an edge, the overshoot is reflected: x = 110
		// becomes 216 - 110 = 106, and the direction flips.
		float x = Scope.Position.x + (dt * Dx);
		if (x > kMaxX) {
			x = kMaxXTwice - x;
			Dsign *= (-1f);
		}
		else if (x < -kMaxX) {
			x = -kMaxXTwice - x;
			Dsign *= (-1f);
		}

		float absX = Mathf.Abs(x);
		// The base speed plus an acceleration term proportional to |x|, signed by the current
		// direction. The next frame uses this value.
		Dx = (Speed + (BKConstants.KAttackBarAcceleration * absX)) * Dsign;

		if (IsEnabled) {
			Scope.Position = new Vector2(x, YFor(absX));
		}

	}

	public void StartWithSpeed(float theSpeed) {
		AttackBarBG.StopAllActions();
		Scope.StopAllActions();

		Scope.AttachAction(new coa4u.ActionFadeTo(1f, 0.5f));
		AttackBarBG.AttachAction(new coa4u.ActionFadeTo(1f, 0.5f));

		float x = UnityEngine.Random.Range(0f, kMaxXTwice + 1f) - kMaxX;
		// Range(0, 2) returns 0 or 1, so the current direction is kept or flipped with equal odds.
		Dsign = Dsign * ((UnityEngine.Random.Range(0, 2) > 0) ? 1f : -1f);
		Scope.Position = new Vector2(x, YFor(Mathf.Abs(x)));

		Speed = BKConstants.KAttackBarBaseSpeed - BKConstants.KAttackBarCatSpeedRatio * theSpeed;

		IsEnabled = true;
	}

	public AttackResult Stop() {
		BFDebug.LogWarning("Stop");
		Scope.StopAllActions();
		AttackBarBG.StopAllActions();


		if (!IsEnabled) return AttackResult.AttackResult_Disabled;

		float absX = Mathf.Abs(Scope.Position.x);
		// Grades by |x|: under 10 is strong, under 50 is medium, and anything else is basic.
		if (absX < kStrongThreshold) {
			return AttackResult.AttackResult_Strong;
		}
		else if (absX < kMediumThreshold) {
			return AttackResult.AttackResult_Medium;
		}

		IsEnabled = false;
		return AttackResult.AttackResult_Basic;
	}
		
	public void Disable() {
		BFDebug.Trace();
		AttackBarBG.StopAllActions();
		Scope.StopAllActions();

		Scope.AttachAction(new coa4u.ActionFadeTo(0f, 2f));
		AttackBarBG.AttachAction(new coa4u.ActionFadeTo(0f, 2f));

		IsEnabled = false;
	}


	public float Opacity {
		get {
			return AttackBarBG.Opacity;
		}
		set {
			AttackBarBG.Opacity = value;
			Scope.Opacity = value;
		}
	}



	/// <summary>
	/// A piecewise-linear profile of |x|: flat at 22 below 14, falling to 9 by 55, flat until 73,
	/// falling to -3 by 88, then flat. For example, x = 30 gives 22 - 0.317 * 16 ≈ 16.9.
	/// </summary>
	private float YFor(float x) {

		if (x < kPt2_x) {
			return kPt1_y;
		}
		else if (x < kPt3_x) {
			return kPt2_y + kPt23_dxdy * (x - kPt2_x);
		}
		else if (x < kPt4_x) {
			return kPt3_y + kPt34_dxdy * (x - kPt3_x);
		}
		else if (x < kPt5_x) {
			return kPt4_y + kPt45_dxdy * (x - kPt4_x);
		}
		else {
			return kPt6_y;
		}
	}

}

using UnityEngine;

// Inspector (on "CurveGroup", with CurveGuide and CurvePoints): nothing to set.

/// <summary>
/// The shape of the flight path: a closed loop from the boomerang, height units out along the throw
/// and width units across. The group is turned to the aim angle, so its local x runs along the
/// throw.
/// </summary>
public class Curve : MonoBehaviour
{
	public delegate void GUpdate();
	/// <summary>
	/// Raised on every aim frame, after any new shape; CurveGuide resamples the path on it.
	/// </summary>
	public static GUpdate startGUpdate = delegate{};

	public float width = 0.5f;
	public float height = 0.9f;

	private BoomerangControl.cShape sDel;

	void Start()
	{
		SetUpListeners();
	}

	private void SetUpListeners()
	{
		sDel = ReShape;
		BoomerangControl.startCShape += sDel;
	}

	private void DestroyListeners()
	{
		BoomerangControl.startCShape -= sDel;
	}

	void OnDestroy()
	{
		DestroyListeners();
	}

	private void ReShape(float nWidth, float nHeight, float angle)
	{
		width = nWidth;
		height = nHeight;
		transform.rotation = Quaternion.Euler(0, angle, 0);
	}
}

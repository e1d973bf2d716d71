using UnityEngine;

// Inspector (on "CurveGroup", with Curve and CurveGuide): nothing to set; its children, if any (each with a renderer), are the markers that show the path while aiming.

/// <summary>
/// Keeps the flight path's points in world space and shows them with the group's children while
/// the boomerang is aimed.
/// </summary>
public class CurvePoints : MonoBehaviour
{
	private static Vector3[] curvePoints;

	private BoomerangControl.bMove bDel;
	private GUIBoomerang.ChangeBoom cDel;

	void Start()
	{
		SetUpListeners();
		ShowMarkers(false);
	}

	private void SetUpListeners()
	{
		// The path is hidden once the boomerang is thrown or put back.
		bDel = delegate(bool backwards)
		{
			ShowMarkers(false);
		};
		BoomerangControl.startBMove += bDel;

		cDel = delegate(bool boomMinus, bool boomChange)
		{
			ShowMarkers(false);
		};
		GUIBoomerang.changeBoom += cDel;
	}

	private void DestroyListeners()
	{
		BoomerangControl.startBMove -= bDel;
		GUIBoomerang.changeBoom -= cDel;
	}

	void OnDestroy()
	{
		DestroyListeners();
	}

	/// <summary>
	/// The points of the last aim, in world space; the first is where the boomerang stood.
	/// </summary>
	public static Vector3[] GetAllCurvePoints()
	{
		return curvePoints;
	}

	public void SetPoints(Vector3[] points)
	{
		curvePoints = points;

		// The markers are spread evenly along the loop.
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).position = points[i * points.Length / transform.childCount];
		}

		ShowMarkers(true);
	}

	private void ShowMarkers(bool show)
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).renderer.enabled = show;
		}
	}
}

using UnityEngine;

// Inspector (on "CurveGroup", with Curve and CurvePoints): nothing to set.

/// <summary>
/// Samples the loop Curve describes into mMaxPoints points, the first where the boomerang stands,
/// and hands them to CurvePoints.
/// </summary>
public class CurveGuide : MonoBehaviour
{
	public static int mMaxPoints = 40;

	private Curve.GUpdate gDel;
	private Curve curve;

	void Start()
	{
		curve = GetComponent<Curve>();
		SetUpListeners();
	}

	private void SetUpListeners()
	{
		gDel = GuideUpdate;
		Curve.startGUpdate += gDel;
	}

	private void DestroyListeners()
	{
		Curve.startGUpdate -= gDel;
	}

	void OnDestroy()
	{
		DestroyListeners();
	}

	private void GuideUpdate()
	{
		// The group follows the boomerang while it is aimed, so the path starts where it stands.
		transform.position = BoomerangType.GetInstance.currentBoomerang.transform.position;

		Vector3[] points = new Vector3[mMaxPoints];

		for(int i = 0; i < mMaxPoints; i++)
		{
			float angle = 2.0f * Mathf.PI * i / mMaxPoints;
			// Point 0 is the boomerang, the half-way point is height units out along local x and the
			// loop is width units across along local z.
			Vector3 local = new Vector3(curve.height * 0.5f * (1.0f - Mathf.Cos(angle)), 0, curve.width * 0.5f * Mathf.Sin(angle));
			points[i] = transform.position + transform.rotation * local;
		}

		GetComponent<CurvePoints>().SetPoints(points);
	}
}

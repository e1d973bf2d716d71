using UnityEngine;

/// <summary>
/// Finds what lies under the touch.
/// </summary>
public static class RaycastHelper
{
	/// <summary>
	/// The Transform hit by a ray from the camera through the touch (or the mouse) on the given
	/// layers, or null when nothing is hit.
	/// </summary>
	public static Transform PerformRaycast(int layerMask, Camera camera)
	{
		Vector3 position = Input.mousePosition;

		if(Input.touchCount > 0)
		{
			position = Input.GetTouch(0).position;
		}

		Ray ray = camera.ScreenPointToRay(position);
		RaycastHit hit;

		if(Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
		{
			return hit.transform;
		}

		return null;
	}
}

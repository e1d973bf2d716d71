/*
 * Draws an editor gizmo icon one unit above this object and picks the image by the object's name:
 * "Point1" to "Point9" map to "2.png" to "10.png". Any other name, including "Point10", uses
 * "1.png". Gizmos.DrawIcon looks these files up in the project's Gizmos folder, and the false
 * argument turns off icon scaling.
 */
using UnityEngine;

public class DrawGizmo : MonoBehaviour 
{
	public DrawGizmo()
	{
		
	}
	
	void OnDrawGizmos()
	{
		if(this.transform.name == "Point1")
			Gizmos.DrawIcon (this.transform.position + Vector3.up, "2.png", false);
		else if(this.transform.name == "Point2")
			Gizmos.DrawIcon (this.transform.position + Vector3.up, "3.png", false);
		else if(this.transform.name == "Point3")
			Gizmos.DrawIcon (this.transform.position + Vector3.up, "4.png", false);
		else if(this.transform.name == "Point4")
			Gizmos.DrawIcon (this.transform.position + Vector3.up, "5.png", false);
		else if(this.transform.name == "Point5")
			Gizmos.DrawIcon (this.transform.position + Vector3.up, "6.png", false);
		else if(this.transform.name == "Point6")
			Gizmos.DrawIcon (this.transform.position + Vector3.up, "7.png", false);
		else if(this.transform.name == "Point7")
			Gizmos.DrawIcon (this.transform.position + Vector3.up, "8.png", false);
		else if(this.transform.name == "Point8")
			Gizmos.DrawIcon (this.transform.position + Vector3.up, "9.png", false);
		else if(this.transform.name == "Point9")
			Gizmos.DrawIcon (this.transform.position + Vector3.up, "10.png", false);
		else
			Gizmos.DrawIcon (this.transform.position + Vector3.up, "1.png", false);
	}
}

using UnityEngine;

/// <summary>
/// Attaching this script to a UI element's camera will make it always line up with the specified sides of the screen.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    
    public float fullSize = 1f;

    Camera mCam;
    
    /// <summary>
    /// Cache the camera and grab the source.
    /// </summary>
    
    void Start ()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }
    
    /// <summary>
    /// This is executed in LateUpdate so that it happens after everything else.
    /// </summary>
    
    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Viewport rect in 0..1 screen fractions. Screen y grows upward, so the bottom-right
            // marker gives y. Example: tl (100,600), br (500,200) on 1000x800 gives (0.1, 0.25,
            // 0.4, 0.5).
            Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
                (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

            // Orthographic size shrinks with the rect height, so a half-height rect gets half of
            // fullSize.
            float size = fullSize * rect.height;

            // Assigned only on change, since this runs every frame, in edit mode too.
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}

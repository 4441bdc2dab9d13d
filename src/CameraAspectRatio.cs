using UnityEngine;

[ExecuteInEditMode]
public class CameraAspectRatio : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		fixAspectRatio ();
    }
	
	// Update is called once per frame
	void Update()
	{
	
	}

    public void fixAspectRatio()
    {
		Camera cam = GetComponent<Camera> ();
		float windowaspect = (float)Screen.width / (float)Screen.height;

		if (cam.aspect != 16f / 9f) {
			Screen.SetResolution(1920, 1080, Screen.fullScreen);
			// The new size takes effect next frame, so the rect is worked out for it now.
			windowaspect = 1920f / 1080f;
		}

		float targetaspect = 16f / 9f;
		float scaleheight = windowaspect / targetaspect;
		// A window narrower than 16:9 gets bars at the top and bottom. For 4:3, 1.333 / 1.778 =
		// 0.75, so the height is 0.75 and y is 0.125.
		if (scaleheight < 1.0f) {
			Rect rect = cam.rect;

			rect.width = 1.0f;
			rect.height = scaleheight;
			rect.x = 0;
			rect.y = (1.0f - scaleheight) / 2.0f;
			
			cam.rect = rect;
		} else {
			// A window wider than 16:9 gets bars at the sides instead.
			float scalewidth = 1.0f / scaleheight;
			
			Rect rect = cam.rect;
			
			rect.width = scalewidth;
			rect.height = 1.0f;
			rect.x = (1.0f - scalewidth) / 2.0f;
			rect.y = 0;
			
			cam.rect = rect;
		}
    }
}

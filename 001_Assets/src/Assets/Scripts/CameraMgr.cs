using System.Collections.Generic;
using UnityEngine;

// Fits a screen's camera to the device: the screens are laid out for 960x640; on a screen narrower than that, the
// camera's view grows in height so that the whole design width stays in view; on a wider screen the design height fills it.
public static class CameraMgr
{
	public const float DESIGN_WIDTH = 960f;
	public const float DESIGN_HEIGHT = 640f;

	// The size each camera had for the design resolution, kept by camera so that calls can repeat.
	private static readonly Dictionary<int, float> designOrthoSize = new Dictionary<int, float>();
	private static readonly Dictionary<int, float> designFieldOfView = new Dictionary<int, float>();

	public static void UpdateResolution(Camera cam)
	{
		if (cam == null)
			return;

		int id = cam.GetInstanceID();
		if (!designOrthoSize.ContainsKey(id))
		{
			designOrthoSize[id] = cam.orthographicSize;
			designFieldOfView[id] = cam.fieldOfView;
		}

		float designAspect = DESIGN_WIDTH / DESIGN_HEIGHT;
		float screenAspect = (float)Screen.width / Screen.height;
		float scale = screenAspect < designAspect ? designAspect / screenAspect : 1f;

		cam.orthographicSize = designOrthoSize[id] * scale;
		float halfFov = designFieldOfView[id] * 0.5f * Mathf.Deg2Rad;
		cam.fieldOfView = 2f * Mathf.Atan2(Mathf.Tan(halfFov) * scale, 1f) * Mathf.Rad2Deg;
	}
}

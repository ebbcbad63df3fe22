/*
 * Casts a screen point through several cameras and returns the closest hit from the highest-depth
 * group that hits anything.
 */
using UnityEngine;
using System.Linq;

public static class RaycastHelper
{
	public static bool RaycastWithCameras(Camera[] cameras, Vector3 screenPos, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = ~0)
	{
		// group the cameras by depth
		var sortedCams = from cam in cameras
						group cam by cam.depth into depthGroup
						orderby depthGroup.Key descending
						select depthGroup;

		// The out parameter must be assigned, so it stays a default hit when nothing is struck.
		hit = new RaycastHit();
		bool targetHit = false;

		foreach (var group in sortedCams)
		{
			float lowestDist = Mathf.Infinity;
			foreach (Camera cam in group)
			{
				// Disabled cameras are skipped, and so are cameras whose pixel rect does not
				// contain the point.
				if (!cam.enabled || !cam.pixelRect.Contains(screenPos))
				{
					continue;
				}

				RaycastHit rayHit;
				if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out rayHit, distance, layerMask))
				{
					if (rayHit.distance < lowestDist)
					{
						targetHit = true;
						lowestDist = rayHit.distance;
						hit = rayHit;
					}
				}
			}

			// if we have hit an object, don't check cameras at a greater depth
			if (targetHit)
			{
				break;
			}
		}

		return targetHit;
	}
}

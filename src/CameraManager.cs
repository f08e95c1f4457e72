// =============================================================================
using UnityEngine;


public class CameraManager : MonoBehaviour
{
	
	// =============================================================================
	public static string activeType
	{
		set
		{
			// Disables every MonoBehaviour on the main camera, including the named one, before
			// enabling only the component whose type name is value. An unknown name yields null
			// and throws.
			MonoBehaviour[] components = Camera.mainCamera.GetComponents<MonoBehaviour>();
			
			foreach (MonoBehaviour component in components)
			    component.enabled = false;
			
			(Camera.mainCamera.GetComponent(value) as MonoBehaviour).enabled = true;
		}
	}
}

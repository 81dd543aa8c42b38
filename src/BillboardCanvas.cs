using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Add to a GameObject hosting a WorldSpace Canvas with
/// a hold to face the HUD camera.
/// </summary>
public class BillboardCanvas : MonoBehaviour
{
    public Camera cameraHUD;

   
    void Update()
    {
        // Forward points along the camera's view and up along the camera's up. Only the
        // camera's rotation matters, not its position.
        transform.LookAt(transform.position
            + cameraHUD.transform.rotation * Vector3.forward,
            cameraHUD.transform.rotation * Vector3.up);
    }

}

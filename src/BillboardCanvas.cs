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
        // Forward points opposite the camera's view and up along the camera's down. Only the
        // camera's rotation matters, not its position.
        transform.LookAt(transform.position
            + cameraHUD.transform.rotation * Vector3.back,
            cameraHUD.transform.rotation * Vector3.down);
    }

}

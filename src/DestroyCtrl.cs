using UnityEngine;

public class DestroyCtrl : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Removes the object 2 seconds after it starts.
        Destroy(gameObject, 2f);
    }
}

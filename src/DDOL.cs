/*
 * Keeps one GameObject alive across scene loads, destroying any later copy.
 */
using UnityEngine;

public class DDOL : MonoBehaviour
{
    public static DDOL instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    }
}

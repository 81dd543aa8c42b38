/*
 * Keeps one instance that persists across scene loads, destroying any later duplicate, and offers
 * a call that forces a full garbage collection.
 */
using UnityEngine;

public class TestGC : MonoBehaviour
{
    public static TestGC instance;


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

        DontDestroyOnLoad(gameObject);
    }

    public void OnGCTest()
    {
        System.GC.Collect();
    }
}

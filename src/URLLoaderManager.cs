using UnityEngine;

/// <summary>
/// Keeps the first instance across scene loads and destroys later copies.
/// </summary>
public class URLLoaderManager : MonoBehaviour
{
    public static URLLoaderManager instance;

    void Awake()
    {
        // 로더 매니저 최초 할당
        if (instance == null)
        {
            instance = this;
        }
        // 이미 매니저가 할당되어있다면 오브젝트 파괴
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
}

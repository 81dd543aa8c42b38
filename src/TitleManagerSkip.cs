/*
 * Waits for the data load to finish before showing "tap to start", which loads the Lobby scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleManagerSkip : MonoBehaviour
{
    public GameObject btnTabToStart;

    bool skip = true;

    void Start()
    {
        btnTabToStart.SetActive(false);
        StartCoroutine(JsonLoadCheck());
    }

    /// <summary>
    /// Polls DataManager.OnJsonLoad every 0.1 s. skip stays true, so the loop ends only through the
    /// break once the load flag is set.
    /// </summary>
    IEnumerator JsonLoadCheck()
    {
        while (skip)
        {
            if (DataManager.instance.OnJsonLoad == true)
            {
                TitleAnimationCheck();
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    void TitleAnimationCheck()
    {
        btnTabToStart.SetActive(true);
    }

    // "tap to start": GameManager sets the lobby up once it has loaded.
    public void OnTabToStart()
    {
        SceneManager.LoadScene("Lobby");
    }
}

/*
 * Starts an afterimage effect on the title scene and moves to the TitleSkip scene after 7.6
 * seconds or when the skip button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour
{
    public GameObject btnSkip;

    void Start()
    {
        AfterImageEffectCtrl.instance.AfterImagePlay(0.01f, 0.1f);

        Invoke("OnTitleSkip", 7.6f);
    }

    public void OnTitleSkip()
    {
        btnSkip.SetActive(false);
        if (SceneManager.GetActiveScene().name == "Title")
        {
            SceneManager.LoadScene("TitleSkip");
        }
    }
}

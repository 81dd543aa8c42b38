/*
 * Shows or hides the first Image found on this object or its children, starting hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenCautionEff : MonoBehaviour
{
    Image img;

    // Start is called before the first frame update
    void Start()
    {
        img = GetComponentInChildren<Image>();
        img.enabled = false;
    }

    public void ScreenCautionEffect(bool value)
    {
        // The Image is looked up again so this call also works before Start has run.
        img = GetComponentInChildren<Image>();
        if (value)
        {
            img.enabled = true;
        }
        else
        {
            img.enabled = false;
        }
    }
}

/*
 * Shows a red frame time and FPS readout in the top-left corner of the screen.
 */
using UnityEngine;

public class FrameCheck: MonoBehaviour
{
    private float deltaTime = 0.0f;

    void Update()
    {
        // Smooths frame time with a moving average that moves 10% toward each new delta; a steady
        // 0.02 s frame settles at 20.0 ms, 50 fps.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }
    void OnGUI()
    {
        int w = Screen.width;
        int h = Screen.height;

        GUIStyle style = new GUIStyle();

        // The label box is 5% of screen height and the font 2%, so a 1080-pixel screen gets a
        // 54-pixel box and a 21-pixel font.
        Rect rect = new Rect(0, 0, w, h * 5 / 100);

        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(1f, 0f, 0f);

        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);

        GUI.Label(rect, text, style);
    }
}

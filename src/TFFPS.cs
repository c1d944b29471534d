/*
 * Measures frame rate and draws it as a shadowed label near the top-left corner: OnPreRender
 * counts frames and elapsed time, and each half second the frames per second become the text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TFFPS : MonoBehaviour
{


    float frames, dt, deltaTime;

    string fps = "---";
    float updateRate = 2.0f;

    // Use this for initialization
    void Start()
    {

    }

    IEnumerator UpdateFPS()
    {
        WaitForSeconds delay = new WaitForSeconds(.5f);

        while (true)
        {
            yield return delay;
            fps = "FPS: " + ((int)(frames * updateRate)).ToString();
            frames = 0;
        }
    }

    void OnGUI()
    {
        Rect FrontLayer = new Rect(10, 10, 200, 30);
        Rect BackLayer = new Rect(11, 11, 200, 30);
        GUI.color = Color.black;
        GUI.Label(BackLayer, fps);

        GUI.color = Color.white;
        GUI.Label(FrontLayer, fps);
    }

    void OnPreRender()
    {
        ++frames;
        dt += Time.deltaTime;
        if (dt > 1.0f / updateRate)
        {
            fps = "" + (int)(frames / dt);
            frames = 0;
            // Subtracting the period rather than zeroing keeps the overshoot: a dt of 0.52 leaves
            // 0.02 for the next window.
            dt -= 1.0f / updateRate;
        }
    }

}

/*
 * Counts Update calls in each one-second window since level load and draws the last count as a
 * label at pixel (450, 5).
 */
using UnityEngine;

public class FPSDisplayScript : MonoBehaviour
{
    private float timeA;
    public int fps;
    public int lastFPS;
    public GUIStyle textStyle; 

    void Start()
    {
        timeA = Time.timeSinceLevelLoad;
    }

    void Update()
    {
        if (Time.timeSinceLevelLoad - timeA <= 1)
        {
            fps++;
        }
        else
        {
            // The +1 counts the frame that closes the window.
            lastFPS = fps+1;
            timeA = Time.timeSinceLevelLoad;
            fps = 0;
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(450, 5, 30, 30), "" + lastFPS, textStyle);
    }
}

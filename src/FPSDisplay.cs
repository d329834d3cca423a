/*
 * Shows a smoothed frame rate in the top-left corner with immediate-mode GUI.
 */
using UnityEngine;
 
public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
 
    void Update()
    {
        // An exponential moving average moves 10% of the way toward each new frame time. This
        // keeps the number from jumping every frame.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }
 
    void OnGUI()
    {
		int w = Screen.width, h = Screen.height;

		GUIStyle style = new GUIStyle();
		
		Rect rect = new Rect(18, 8, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = 64;
		style.normal.textColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		float msec = deltaTime * 1000.0f;
		// For example, a smoothed value of 0.02 s gives 50 FPS.
		float fps = 1.0f / deltaTime;
		string text = string.Format("{1:0.} FPS", msec, fps);
		GUI.Label(rect, text, style);

    }
}

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NavigationButton : MonoBehaviour
{
	public string sceneName;

	//THIS IS SO THE PLAYER CAN HOLD DOWN THE RIGHT THUMBSTICK CIRCLE BUTTON FOR THE WHOLE FADE TIME
	//AND IT WON'T JUMP BACK TO THE LEVEL.
	static float s_LastMenuButtonPressTime = float.NegativeInfinity;
	public float menuButtonPressThreshold = 10.0f;


	void Awake()
	{
		var button = GetComponent<Button>();
		button.onClick.AddListener(OnClick);
	}


	void Update()
	{
		var inputDevice = InControl.InputManager.ActiveDevice;
		
		if (inputDevice.Command.WasPressed)
		{
			OnMenuButtonPressed();
		}
	}
	
	
	void OnClick()
	{
		// Restores normal time before loading, because a paused time scale would otherwise carry
		// over into the new scene.
		if(Time.timeScale < 1.0f)
		{
			Time.timeScale = 1.0f;
		}

		SceneManager.LoadScene(sceneName);
	}
	
	
	void OnMenuButtonPressed()
	{
		float timeSinceLastPress = Time.unscaledTime - s_LastMenuButtonPressTime;
		if (timeSinceLastPress < menuButtonPressThreshold)
			return;
		
		s_LastMenuButtonPressTime = Time.unscaledTime;
		
		OnClick();

	}
}

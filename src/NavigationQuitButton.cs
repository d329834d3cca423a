using UnityEngine;
using UnityEngine.UI;

//USED FOR LEVELX_TELEPORT TO CLOSE THE GAME
public class NavigationQuitButton : MonoBehaviour {

	
	void Awake()
	{
		var button = GetComponent<Button>();
		button.onClick.AddListener(OnClick);
	}
	
	void OnClick()
	{
		// Has no effect in the editor; it only closes a built player.
		Application.Quit();
		
	}
}

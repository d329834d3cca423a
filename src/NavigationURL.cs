/*
 * Opens websiteURL through Application.OpenURL whenever the Button on this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NavigationURL : MonoBehaviour
{
	public string websiteURL;


	void Awake()
	{
		var button = GetComponent<Button>();
		button.onClick.AddListener(OnClick);
	}


	void OnClick()
	{
		Application.OpenURL(websiteURL);
		
	}
}

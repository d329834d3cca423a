using UnityEngine;

using System;




using UnityEngine.SceneManagement;

using UnityEngine.UI;

using UnityEngine.Purchasing;

using UnityEngine.Analytics;

using UnityEngine.Advertisements;

using UnityEngine.Events;



/// <summary>
/// Places the version label prefab under the scene object named "Instantiate Version Text Box
/// Here".
/// </summary>
public class InstantiateVersionTextBox : MonoBehaviour

{



	//Transform version number in

	public GameObject myPrefab;



	// Use this for initialization

	void Start ()

	{

		// Instantiate version number

		var versionTextBox = GameObject.Instantiate(myPrefab, transform.position - Vector3.forward, Quaternion.identity);



		// Find parent

		versionTextBox.transform.parent = GameObject.Find ("Instantiate Version Text Box Here").transform;



		// Make it's scale = (1,1,1)

		versionTextBox.transform.localScale = new Vector3(1,1,1);



	} // void Start()



	

} // public class InstantiateVersionTextBox : MonoBehaviour

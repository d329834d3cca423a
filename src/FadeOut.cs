/*
 * Makes a sprite blink by cycling its color between colorStart and colorEnd every frame. After
 * startFading seconds, a coroutine assigns both colors again.
 */
using UnityEngine;
using System.Collections;

public class FadeOut : MonoBehaviour
{
	private SpriteRenderer _spriteRenderer;

	public Color colorStart = new Color(1f, 1f, 1f, 1f);
	public Color colorEnd = new Color(1f, 1f, 1f, 0f);
	public float duration = 0.1f;
	public float startFading = 3.5f;


	void Awake () {

		_spriteRenderer = GetComponent<SpriteRenderer>();

		StartCoroutine(blinkManager());

	}
	

	void Update ()
	{
		// PingPong makes t rise from 0 to 1 over duration and then fall back, so alpha cycles
		// continuously.
		float t = Mathf.PingPong(Time.time, duration) / duration;
		_spriteRenderer.color = Color.Lerp(colorStart, colorEnd, t);
	}

	IEnumerator blinkManager(){
	
		yield return new WaitForSeconds(startFading);

		colorStart = new Color(1f, 1f, 1f, 1f);
		colorEnd = new Color(1f, 1f, 1f, 0f);



	}
}

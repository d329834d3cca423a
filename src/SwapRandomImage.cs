/*
 * At Start, shows one sprite picked at random from the array on the assigned renderer.
 */
using UnityEngine;

public class SwapRandomImage : MonoBehaviour
{
	[SerializeField]
	protected SpriteRenderer thisSprite;
    [SerializeField]
    protected Sprite[] RandomSprites;

    void Start()
	{
		thisSprite.sprite = RandomSprites[UnityEngine.Random.Range(0, RandomSprites.Length)];
	}
}

/*
 * At Start, gives two renderers sprites from two arrays using one shared random index, so pairs
 * stay matched.
 */
using UnityEngine;

public class SwapRandomMatchingImages : MonoBehaviour
{
    [SerializeField]
    protected SpriteRenderer changeSprite1;
    [SerializeField]
    protected SpriteRenderer changeSprite2;
    [SerializeField]
    protected Sprite[] RandomSpritesSet1;
    [SerializeField]
    protected Sprite[] RandomSpritesSet2;

    void Start()
    {

        // The shorter length keeps the index valid in both arrays; lengths 4 and 6 give 0 to 3.
        int minLength = Mathf.Min(RandomSpritesSet1.Length, RandomSpritesSet2.Length);
        int randomIndex = UnityEngine.Random.Range(0, minLength);

        changeSprite1.sprite = RandomSpritesSet1[randomIndex];
        changeSprite2.sprite = RandomSpritesSet2[randomIndex];
    }
}

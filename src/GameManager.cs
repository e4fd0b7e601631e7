/*
 * Keeps the scene's idea prefab and images: Awake publishes the component through the static
 * instance, and GetIdeaImage returns a random image, or null when the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    /// <summary>
    /// Needs a SpriteRenderer and an Idea.
    /// </summary>
    public GameObject ideaPrefab;
    public List<Sprite> ideaImages = new List<Sprite>();

    private void Awake()
    {
        instance = this;
    }

    public Sprite GetIdeaImage()
    {
        return ideaImages.Count == 0 ? null : ideaImages[Random.Range(0, ideaImages.Count)];
    }
}

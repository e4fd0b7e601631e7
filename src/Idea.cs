using UnityEngine;

public class Idea : MonoBehaviour
{
    /// <summary>
    /// Distance between neighbouring slots around a holder, so ideas do not overlap.
    /// </summary>
    private static float _slotSpacing = 0.5f;

    public bool isHided { get; private set; }

    public static Idea Create(GameObject prefab, Sprite sprite, Transform parent, Vector2 slot, bool hiding)
    {
        Idea idea = Instantiate(prefab).GetComponent<Idea>();
        idea.GetComponent<SpriteRenderer>().sprite = sprite;
        idea.SetHiding(hiding);
        idea.ChangeIdeaParent(parent, slot);
        return idea;
    }

    /// <summary>
    /// The slot is an offset from -1 to 1 in x and y around the holder.
    /// </summary>
    public void ChangeIdeaParent(Transform parent, Vector2 slot)
    {
        transform.SetParent(parent);
        transform.localPosition = slot * _slotSpacing;
    }

    public void SetHiding(bool hiding)
    {
        isHided = hiding;
        GetComponent<SpriteRenderer>().enabled = !hiding;
    }
}

/*
 * Start puts the sprite on a new child at the owner's position; Create sets the sprite after
 * AddComponent has already run Awake, so Start is where it is read. The protected fields keep that
 * child and its rest offset for derived classes.
 */
using UnityEngine;

public class SimpleRenderComponent : MonoBehaviour
{
    [SerializeField] private Sprite _sprite;
    protected Transform _body;
    protected Vector3 _nullBodyPos;

    public static T Create<T>(GameObject go, Sprite sprite) where T : SimpleRenderComponent
    {
        T component = go.AddComponent<T>();
        component._sprite = sprite;
        return component;
    }

    private void Start()
    {
        GameObject spriteSlot = new GameObject();
        spriteSlot.transform.SetParent(transform);
        spriteSlot.transform.localPosition = new Vector3();
        spriteSlot.AddComponent<SpriteRenderer>().sprite = _sprite;
        _body = spriteSlot.transform;
        _nullBodyPos = _body.localPosition;
    }
}

/*
 * Draws a character sprite with a walking wobble. Start builds a pivot object and a sprite child
 * under the parent. Update rocks and bobs the sprite around that pivot, and SetAnimRatio scales
 * the motion and can restart it.
 */
using System;
using UnityEngine;

public class CharacterRenderComponent : SimpleRenderComponent
{
    [SerializeField] private Transform _parent;
    [SerializeField] private Sprite _sprite;
    private float _playbackRatio;
    private float _animTime;

    #region CREATION

    public static CharacterRenderComponent Create(GameObject go, Sprite sprite)
    {
        CharacterRenderComponent component = go.AddComponent<CharacterRenderComponent>();
        component._parent = go.transform;
        component._sprite = sprite;
        return component;
    }

    private void Start()
    {
        GameObject animPivot = new GameObject();
        animPivot.transform.SetParent(_parent);

        GameObject spriteSlot = new GameObject();
        spriteSlot.transform.SetParent(animPivot.transform);

        SpriteRenderer sr = spriteSlot.AddComponent<SpriteRenderer>();
        sr.sprite = _sprite;
        // The sprite is lifted by half its height and the pivot is lowered by the same amount, so
        // the sprite stays centred on the parent but rotates about its bottom edge. For example,
        // 64 px at 32 px per unit gives 1 unit each way.
        float spriteHeight = _sprite.rect.height / (2 * _sprite.pixelsPerUnit);
        spriteSlot.transform.localPosition = new Vector3(0, spriteHeight, 0);
        animPivot.transform.localPosition = new Vector3(0, -spriteHeight, 0);
        _body = spriteSlot.transform;
        // Kept as the rest position that SetAnimRatio restores.
        _nullBodyPos = spriteSlot.transform.localPosition;
    }

    #endregion

    protected void Update()
    {
        float animSpeed = 18f;

        //animation
        _animTime += Time.deltaTime;
        float animVal = animSpeed * _animTime;
        // At ratio 1 the tilt swings up to 10 degrees each way, with a period of about 0.35 s
        // (2π/18).
        _body.localRotation = Quaternion.Euler(new Vector3(0, 0, -_playbackRatio * Mathf.Sin(animVal) * 10));
        // The bob is added every frame, so the offset builds up until SetAnimRatio resets it.
        _body.localPosition += new Vector3(0, Mathf.Abs(_playbackRatio) * Mathf.Sin(animVal) * 0.025f, 0);
    }

    public void SetAnimRatio(float ratio, bool playbackFromStart = false)
    {
        // Calls that repeat the current ratio return early, so per-frame callers do not keep
        // resetting the cycle.
        if (Math.Abs(_playbackRatio - ratio) < double.Epsilon) return;
        _playbackRatio = ratio;

        if (playbackFromStart)
        {
            _animTime = 0;
            _body.localPosition = _nullBodyPos;
        }
    }
}

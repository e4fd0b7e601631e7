/*
 * Holds up to six ideas in a 3×3 grid of slots around its owner. Ideas are either created from the
 * game manager's images or taken from another holder, and each goes into a random free slot.
 * ideasCount is raised on each placement and lowered on each removal. The query methods list,
 * count or pick held ideas. Characters use it for stolen ideas, and team tables use it for the
 * pool designers hand ideas to.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IdeaHolderComponent : MonoBehaviour
{
    /// <summary>
    /// Indexed by slot offset plus one, so offsets -1..1 map to indices 0..2. For example, offset
    /// (1,0) is cell [2,1].
    /// </summary>
    private Idea[,] _ideasSlots = new Idea[3, 3];

    public static IdeaHolderComponent Create(GameObject go)
    {
        return go.AddComponent<IdeaHolderComponent>();
    }

    public bool hideAll
    {
        // Write-only: applies the hiding state to every held idea.
        set
        {
            foreach (var idea in _ideasSlots)
            {
                if (idea != null)
                {
                    idea.SetHiding(value);
                }
            }
        }
    }

    public int ideasCount { get; private set; }

    /// <summary>
    /// Returns null without changing anything when no image is available or no slot is free.
    /// </summary>
    public Idea CreateIdea(bool hiding)
    {
        var sprite = GameManager.instance.GetIdeaImage();
        if (sprite == null)
            return null;
        var vector2 = GetRandomIdeaSlot();
        if (vector2 == null)
            return null;
        var idea = Idea.Create(GameManager.instance.ideaPrefab, sprite, transform, vector2.Value, hiding);
        _ideasSlots[(int)vector2.Value.x + 1, (int)vector2.Value.y + 1] = idea;
        ideasCount++;
        return idea;
    }

    public bool AddIdea(Idea newIdea)
    {
        if (newIdea == null)
            return false;
        var vector2 = GetRandomIdeaSlot();
        // Refuses hidden ideas, null ideas and any idea that arrives when every slot is full.
        if(vector2 == null || newIdea.isHided)
            return false;
        newIdea.ChangeIdeaParent(transform, vector2.Value);
        _ideasSlots[(int)vector2.Value.x + 1, (int)vector2.Value.y + 1] = newIdea;
        ideasCount++;
        return true;
    }

    public void RemoveIdea(Idea idea)
    {
        // Clears the first cell holding the idea, checked in this order. The count drops by one on
        // every call.
        if (_ideasSlots[0, 0] == idea)
            _ideasSlots[0, 0] = null;
        else if (_ideasSlots[0, 1] == idea)
            _ideasSlots[0, 1] = null;
        else if (_ideasSlots[0, 2] == idea)
            _ideasSlots[0, 2] = null;
        else if (_ideasSlots[1, 0] == idea)
            _ideasSlots[1, 0] = null;
        else if (_ideasSlots[1, 2] == idea)
            _ideasSlots[1, 2] = null;
        else if (_ideasSlots[2, 0] == idea)
            _ideasSlots[2, 0] = null;
        else if (_ideasSlots[2, 1] == idea)
            _ideasSlots[2, 1] = null;
        else if (_ideasSlots[2, 2] == idea)
            _ideasSlots[2, 2] = null;
        ideasCount--;
    }

    private Vector2? GetRandomIdeaSlot()
    {
        var emptySlots = new List<Vector2>();
        // Only six cells are ever offered, so the centre and cells [1,0] and [2,0] stay empty.
        if (_ideasSlots[0, 0] == null) emptySlots.Add(new Vector2(-1, -1));
        if (_ideasSlots[0, 1] == null) emptySlots.Add(new Vector2(-1, 0));
        if (_ideasSlots[0, 2] == null) emptySlots.Add(new Vector2(-1, 1));
        if (_ideasSlots[1, 2] == null) emptySlots.Add(new Vector2(0, 1));
        if (_ideasSlots[2, 1] == null) emptySlots.Add(new Vector2(1, 0));
        if (_ideasSlots[2, 2] == null) emptySlots.Add(new Vector2(1, 1));
        if (emptySlots.Count > 0)
            return emptySlots[Random.Range(0, emptySlots.Count)];

        return null;
    }

    public List<Idea> GetAllIdeas()
    {
        // Returns a new list in row-major order, so callers may remove ideas while looping over
        // it.
        return _ideasSlots.Cast<Idea>().Where(idea => idea != null).ToList();
    }

    public int GetActiveIdeasAmount()
    {
        return _ideasSlots.Cast<Idea>().Count(idea => idea != null && idea.isHided==false);
    }

    public Idea GetRandomIdea()
    {
        var ideasList = _ideasSlots.Cast<Idea>().Where(idea =>  idea != null).ToList();
        return ideasList.Count == 0 ? null : ideasList[Random.Range(0, ideasList.Count)];
    }
    
    internal void RemoveIdea()
    {
        // Destroys the first idea in grid order and clears its slot.
        var item = _ideasSlots.Cast<Idea>().FirstOrDefault(i => i != null);
        if (item != null)
        {
            RemoveIdea(item);
            Destroy(item.gameObject);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Teampoint : MonoBehaviour
{
    /// <summary>
    /// Seconds of worked-chair time that make one idea; two worked chairs make them twice as fast.
    /// </summary>
    private static float _ideaWorkTime = 10f;

    public List<Chair> chairs = new List<Chair>();
    private IdeaHolderComponent _ideaHolder;
    private float _workTime;

    private void Awake()
    {
        _ideaHolder = IdeaHolderComponent.Create(gameObject);
    }

    private void Update()
    {
        _workTime += chairs.Count(chair => chair.isWorking) * Time.deltaTime;
        if (_workTime >= _ideaWorkTime)
        {
            _workTime -= _ideaWorkTime;
            _ideaHolder.CreateIdea(false);
        }
    }

    /// <summary>
    /// The chair is marked taken; whoever leaves it sets it free again.
    /// </summary>
    public Chair GetFreeChair()
    {
        var chair = chairs.FirstOrDefault(c => c.isFree);
        if (chair)
            chair.isFree = false;
        return chair;
    }

    /// <summary>
    /// Takes the idea off the table; null when the table holds none.
    /// </summary>
    public Idea GetRandomIdea()
    {
        var idea = _ideaHolder.GetRandomIdea();
        if (idea)
            _ideaHolder.RemoveIdea(idea);
        return idea;
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NavMaster : MonoBehaviour
{
    public static NavMaster instance;

    private void Awake()
    {
        instance = this;
    }

    public NavPoint GetRandomPoint()
    {
        var points = FindObjectsOfType<NavPoint>();
        return points[Random.Range(0, points.Length)];
    }

    /// <summary>
    /// A breadth-first search along the links, so the path has the fewest points; both ends are
    /// included, and the list is empty when the target cannot be reached.
    /// </summary>
    public List<NavPoint> GetPathFromTo(NavPoint from, NavPoint to)
    {
        var previous = new Dictionary<NavPoint, NavPoint> { { from, null } };
        var queue = new Queue<NavPoint>();
        queue.Enqueue(from);

        while (queue.Count > 0)
        {
            var point = queue.Dequeue();
            if (point == to)
            {
                var path = new List<NavPoint>();
                for (; point != null; point = previous[point])
                    path.Insert(0, point);
                return path;
            }

            foreach (var link in point.links.Where(link => !previous.ContainsKey(link)))
            {
                previous[link] = point;
                queue.Enqueue(link);
            }
        }

        return new List<NavPoint>();
    }
}

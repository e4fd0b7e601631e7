using System.Collections.Generic;
using UnityEngine;

public class NavPoint : MonoBehaviour
{
    /// <summary>
    /// The scene links points in both directions.
    /// </summary>
    public List<NavPoint> links = new List<NavPoint>();
}

/*
 * Holds two Inspector-hidden flags; Start resets isWorking to false and isFree to true.
 */
using UnityEngine;

public class Chair : MonoBehaviour
{
    [HideInInspector]
    public bool isWorking;

    [HideInInspector]
    public bool isFree = true;
    void Start()
    {
        isWorking = false;
        isFree = true;
    }
}

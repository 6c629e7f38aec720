/*
 * Unity component holding a level's number and whether it is locked.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    // Indicates n-th level.
    public int tag;

    /// <summary>
    /// Starts locked unless the inspector sets it otherwise.
    /// </summary>
    public bool isLocked = true;

    private void Start()
    {}
}

using UnityEngine;
using System.Collections.Generic; //so we can use List

[System.Serializable]
public class Faces
{
    /// <summary>
    /// Holds one set of face images per entry.
    /// </summary>
    public Sprite[] faces;
}

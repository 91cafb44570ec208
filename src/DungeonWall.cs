/*
 * A component holding a single public float, size, for other code to read.
 */
using UnityEngine;

public class DungeonWall : MonoBehaviour
{
    public float size;
}

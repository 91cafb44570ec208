/*
 * Item data: a render object plus the scale, offsets and rotations for mounting and previewing it.
 */
using UnityEngine;
using FullInspector;
using Soomla;

public class ItemDatablock : Datablock
{
    public GameObject renderObject;
    public Vector3 scale;
    public Vector3 mountOffset;
    public Vector3 mountRotation;
    public Vector3 previewOffset;
    public Vector3 previewRotation;
}

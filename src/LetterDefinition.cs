/*
 * Per-letter settings: letter, points, distribution weight and tile cap.
 */
using UnityEngine;
using System;

[Serializable]
public class LetterDefinition
{
    public string letter;
    public int pointValue;
    public float distibutionWeight = 1;
    public int maxTiles = 5;
}

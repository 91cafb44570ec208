using UnityEngine;

/// <summary>
/// Base of the game's data assets: mobs, items and skill effects.
/// </summary>
public class Datablock : ScriptableObject {
}

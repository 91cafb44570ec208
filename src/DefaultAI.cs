/*
 * Mob that keeps every BaseAI behaviour, attacking normally each turn.
 */
using UnityEngine;

public class DefaultAI : BaseAI
{
}

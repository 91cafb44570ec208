/*
 * Serializable per-type objective template: an icon plus description and icon-text format strings
 * whose placeholders ObjectiveManager fills in.
 */
using UnityEngine;
using System;

[Serializable]
public class ObjectiveData  {
	public enum ObjectiveType { SpellWord, SingleDamage, UseLetter, StartLetter, EndLetter, OneShot, MinHealthRemaining, Skill, Length };

	public ObjectiveType type;
	public Sprite icon;
	public string description;
	public string shortDescripton;
	public string iconTextFormat;
}

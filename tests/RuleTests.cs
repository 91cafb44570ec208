/*
 * Checks how the board is filled and which words each objective type counts, calling objectives
 * both directly and through a weapon mission.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class RuleTests {
	[Fact]
	public void BoardLaysThePopulatedWordsFirstThenAllowedLettersUpToTheirMaximum() {
		Game.Boot();
		// Only a, c, e, i and t remain allowed.
		GameScenes.levels[0].preventLetters = "bdfghjklmnopqrsuvwxyz";
		Game.Start(GameScenes.levels[0], "cat");
		Assert.Equal("cat", string.Concat(Game.Board.Tiles().Take(3).Select(t => t.letterDefinition.letter)));
		Game.Spell("cat");
		string letters = string.Concat(Game.Board.Tiles().Select(t => t.letterDefinition.letter));
		// After its refill the board keeps 16 tiles, all from the allowed letters and none used
		// more than five times.
		Assert.Equal(16, letters.Length);
		Assert.All(letters, l => Assert.Contains(l, "aceit"));
		Assert.All("aceit", l => Assert.InRange(letters.Count(c => c == l), 0, 5));
	}

	[Theory]
	[InlineData(ObjectiveData.ObjectiveType.EndLetter, "T", 0, "cat", true)]
	[InlineData(ObjectiveData.ObjectiveType.StartLetter, "t", 0, "cat", false)]
	[InlineData(ObjectiveData.ObjectiveType.UseLetter, "A", 0, "cat", true)]
	[InlineData(ObjectiveData.ObjectiveType.Length, "", 4, "cat", false)]
	[InlineData(ObjectiveData.ObjectiveType.SingleDamage, "", 1500, "cat", false)]
	[InlineData(ObjectiveData.ObjectiveType.Skill, "", 0, "fire", true)]
	[InlineData(ObjectiveData.ObjectiveType.Skill, "", 0, "cat", false)]
	public void WordObjectivesCountTheWordsThatSuit(ObjectiveData.ObjectiveType type, string letter, int number, string word, bool counts) {
		// Play only sets up the game here; the objective is then tested on its own.
		Game.Play("cat");
		ObjectiveManager.LevelObjective objective = new ObjectiveManager.LevelObjective { objectiveType = type, strVal = letter, intVal = number };
		// Letter checks ignore case, so T ends cat and A is used in it, yet t does not start it.
		// The 500 passed with the word falls short of the 1500 single-damage goal, and only a
		// power word such as fire meets the Skill type.
		Assert.Equal(counts, objective.DoesWordSatifyRequirements(new WordManager.SpelledWord(word, 500)));
	}

	[Fact]
	public void KillAndEndOfLevelObjectivesCount() {
		Game.Boot();
		WeaponManager.Instance.weapons[0].mission = new List<ObjectiveManager.LevelObjective> {
			new ObjectiveManager.LevelObjective { objectiveType = ObjectiveData.ObjectiveType.OneShot },
			new ObjectiveManager.LevelObjective { objectiveType = ObjectiveData.ObjectiveType.MinHealthRemaining, intVal = 9000 } };
		// chats kills the rat at one blow and the player ends with at least 9000 health, so both
		// objectives complete and the sword becomes current.
		Game.Start(GameScenes.levels[0], "chats", "Rat");
		Game.Spell("chats");
		Game.Turn();
		Assert.Equal("Sword", WeaponManager.Instance.CurrentWeapon().name);
		// The number is shown with a thousands separator.
		Assert.Equal("Finish a level with 9,000 health or more 1/1", GameGui.Instance.objectiveText.text);
	}
}

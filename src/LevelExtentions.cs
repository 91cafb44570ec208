using Soomla.Levelup;

using System.Linq;

public static class LevelExtentions {
	public static LevelDefinition GetLevelDefinition(this Level level)
		{ return WorldManager.Instance.GetLevelDefinition(level); }

	public static int StarCount(this Level level) {
		// Score at StarScoreIndex (1) holds stars and position 0 the level score. A record of -1
		// means none yet and reads as 0.
		int stars = (int) level.Scores.ElementAt(WorldManager.StarScoreIndex).Value.Record;

		if(stars == -1) stars = 0;

		return stars;

	}
	public static int LevelScore(this Level level) {
		return (int)level.Scores.ElementAt(0).Value.Record;
	}

	public static void SetStars(this Level level, int stars) {
		level.Scores.ElementAt(WorldManager.StarScoreIndex).Value.SetTempScore(stars,true);
	}
}

/// <summary>
/// Values kept across scene loads for the whole run: the options, the chosen hero, the level, both
/// scores, the continues left and the hero's bullet pool (weapon "w2" returns halves).
/// </summary>
public static class OwnPrefabs {

	public static string _isFirst;

	public static int _difficulty;
	public static int _continueTimesOnOption;
	public static int _music;
	public static int _soundeffect;

	public static int _heroNum;
	public static int _curLevel;
	public static int _curScore;
	public static int _totalScore;
	public static int _continueCounts;

	public static float _countHeroBullet;
}

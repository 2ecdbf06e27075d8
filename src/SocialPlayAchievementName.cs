/*
 * Indexes into SocialPlayManager.ACHIEVEMENT_IDS. Classic's twelve stage achievements take 1 to 12;
 * the twelve zodiac signs of the Plus mode follow them, so sign n unlocks Plus_Zodiac + n.
 */
public class SocialPlayAchievementName
{
	public const int Plus_Zodiac = 13;
}

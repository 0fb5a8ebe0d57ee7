/// <summary>
/// The user's gender; the values match GameConstants.GENDER_MANKIND and GENDER_FEMALE.
/// </summary>
public enum GameGender {
	MAN = 0,
	FEMALE = 1
}

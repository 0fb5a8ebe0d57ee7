/// <summary>
/// What a lobby room tile stands for (set from the scene description).
/// </summary>
public class RoomVO {
	public int kindID;
	public string label;
	public string title;
	public bool tailor;
	public bool match;
}

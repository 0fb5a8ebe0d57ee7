/// <summary>
/// Plain data for one table, with an eight-slot chair array zeroed at construction.
/// </summary>
public class TableData
{
	public int GameKindID;
	public int TableLock;
	public int PlayStatus;
	public int PeopleCount;
	public int Rate;
	public int FreeChair;
	public int Number;
	public int[] chair;

	public TableData() {
		chair = new int[8];
		for (int i = 0; i < 8; i++) {
			chair[i] = 0;
		}
	}
}

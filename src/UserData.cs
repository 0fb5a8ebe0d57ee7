/// <summary>
/// The logged-in user: account (from the settings), info from the login server, and my seat.
/// </summary>
public class UserData {
	/// <summary>
	/// The user's props.
	/// </summary>
	public class PropBox {
		public tagPropBoxCell[] prop = new tagPropBoxCell[0];
	}

	public uint userID;
	/// <summary>Plain password; the wire carries its MD5.</summary>
	public string password;
	/// <summary>Account name shown as mine; empty until the login server's reply.</summary>
	public string dtp_user_accounts = string.Empty;
	public string username = string.Empty;
	public GameGender gender;
	public long gameScore;
	public long BankGold;
	public ushort chairID = ushort.MaxValue;
	public ushort TableID = ushort.MaxValue;
	public PropBox UserPropBox = new PropBox();
}

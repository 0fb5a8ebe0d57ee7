/// <summary>
/// A game kind from the settings; dwMaxVersion goes into the room logon.
/// </summary>
public class tagGameKind {
	public ushort wKindID;
	public uint dwMaxVersion;
}

/// <summary>
/// Device kind sent with the room logon.
/// </summary>
public enum DeviceType {
	Android = 1
}

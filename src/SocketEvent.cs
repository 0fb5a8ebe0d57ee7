/// <summary>
/// What the socket reports through EventDispatcher.EventNetError.
/// </summary>
public enum SocketEvent {
	ConnectSuccess,
	ConnectFailed,
	ErrorConnectTimeout,
	ErrorConnectClose
}

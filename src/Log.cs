/// <summary>
/// Prefixed log lines.
/// </summary>
public static class Log {
	public static void Debug(object message) {
		UnityEngine.Debug.Log("[Debug] " + message);
	}

	public static void Warning(string message) {
		UnityEngine.Debug.Log("[Warning] " + message);
	}
}

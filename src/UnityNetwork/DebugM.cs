namespace UnityNetwork {
	/// <summary>
	/// Debug logger. Goes through UnityEngine.Debug.Log, so it is safe from Awake onward; keep it
	/// off the socket callbacks, which run on pool threads.
	/// </summary>
	public static class DebugM
	{
			public static void debug(string msg) {
					UnityEngine.Debug.Log(msg);
			}
	}

	/// <summary>
	/// Labels of the local connection notices handed to loginDispatch. The values are the packet ids
	/// NetTCPClient queues (MessageIdentifiers.ID 1..3); the third means the link was lost, despite
	/// its name.
	/// </summary>
	public enum PLAY_LOGIN_MESSAGE
	{
			ID_CONNECTION_REQUEST_ACCEPTED = (int)MessageIdentifiers.ID.CONNECTION_REQUEST_ACCEPTED,
			ID_CONNECTION_ATTEMPT_FAILED = (int)MessageIdentifiers.ID.CONNECTION_ATTEMPT_FAILED,
			ID_NO_FREE_INCOMING_CONNECTIONS = (int)MessageIdentifiers.ID.CONNECTION_LOST,
	}
}

// The card game's message ids and stake codes (own code, written from onePersong's uses).

/// <summary>Message ids onePersong sends. Those with a number in their name keep it; enter, leave and the
/// table request take the ids the fish tables and the hall use for the same bodies (27, 28, 37).</summary>
public enum NetMessageID
{
	NMSG_SETNetLobbyEnter = 27,		// [game, table, seat]
	NMSG_SETNetLobbyExit = 28,		// [game, table]
	PLAYER_GET_PLAYCOUNT_36 = 36,
	NMSG_TableMessage = 37,			// [game]
	sendBet101 = 101,
	PLAYER_GET_PlAYER_SCORE_201 = 201,
	PLAYER_GET_SCORE_205 = 205,
	PLAYER_SAVE_SCORE_207 = 207,
}

/// <summary>The reason of a 101/105 reply: ABNORMAL is the accepted case; 1 too late, 2 not enough score.</summary>
public enum betMsgReason
{
	ABNORMAL = 0,
	OUTOFTIME = 1,
	OUTOFSCORE = 2,
}

/// <summary>Stake points: the four suits 0..3, then the joker.</summary>
public enum betPointStatus
{
	HUIWANG = 4,
}

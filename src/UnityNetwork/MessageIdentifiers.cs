/*
 * Names the integer codes for network message types in one nested enum, inside a static class that
 * holds nothing else.
 */
namespace UnityNetwork
{
	public static class MessageIdentifiers
	{
		// Message Identifiers
		public enum ID
		{
			/// <summary>
			/// NULL is 0, the default value of ID, so an uninitialised ID field reads as NULL.
			/// </summary>
			NULL = 0,
			CONNECTION_REQUEST_ACCEPTED = 1,
			CONNECTION_ATTEMPT_FAILED = 2,
			CONNECTION_LOST = 3,
			NEW_INCOMING_CONNECTION = 4,
			/// <summary>
			/// Values are set explicitly and do not follow declaration order: here 116 is followed
			/// by 11; every value is unique, so casting a code back to ID yields exactly one name.
			/// </summary>
			ID_GET_HEAD = 116,
			ID_CHAT = 11,
			ID_CHAT2 = 12,
			ID_GET_LOGIN_OUT = 9,
			ID_GET_LOGIN = 10,
			ID_GET_HEART = 99,
			ID_GET_PLAY_POSITION = 21,
			ID_GET_SELECT_GAME = 22,
			ID_SEND_PLAY_EXIT_GAME = 23,
			ID_GET_OUT_FISH = 24,
			ID_SEND_HIT_FISH = 25,
			ID_GET_HIT_FISH = 26,
			ID_SEND_ENTER_FISH = 27,
			ID_SEND_OUTER_TABLE = 28,
			ID_WAVE_START = 30,
			ID_WAVE_END = 31,
			ID_SEND_PLAY_FIRE = 32,
			ID_GET_PUBLIC_MESSAGE = 33,
			ID_SEND_ADD_CANNON = 34,
			ID_GET_SEND_ENGINE_FIRE = 35,
			ID_SEND_GET_ALL_PLAY_COUNT = 36,
			ID_SEND_GET_HLL_PLAY_TABLE = 37,
			ID_SEND_GET_PLAY_LOCK_FISH = 38,
			/// <summary>
			/// This entry takes 44, which fills the gap between 43 and 45 below, so codes 30 to 48
			/// form an unbroken range.
			/// </summary>
			ID_GET_PLAY_FAST_OUT_FISH = 44,
			ID_SEND_GET_PLAY_REGISTER = 39,
			ID_SEND_GET_PLAY_PASSWORD = 40,
			ID_SEND_GET_PLAY_GIVESCORE = 41,
			ID_SEND_GET_PLAY_RECHARGE = 42,
			ID_SEND_GET_PLAY_POINTSCORE = 43,
			ID_SEND_GET_PLAY_UPSCORE = 45,
			ID_SEND_GET_PLAY_DOWNSCORE = 46,
			ID_GET_PLAY_SYSTEM_WARN = 47,
			ID_GET_PLAY_LOCK_SCREEN = 48,

			ID_GET_GAME_START = 100,
			ID_SEND_BET_INFO = 101,
			ID_GET_STOP_BET = 102,
			ID_GET_GAME_RESULT = 103,
			ID_GET_GAME_HISTORY = 104,
			ID_SEND_BET_FAILD = 105,
			ID_GET_CATTLE_REALLDY = 111,
			ID_GET_CATTLE_ENDTIME = 112,

			/// <summary>
			/// In each score pair, GET takes the even code and SEND the odd code one above it, such
			/// as 200 and 201.
			/// </summary>
			ID_SEND_ONE_PLAY_SCORE = 201,
			ID_GET_ONE_PLAY_SCORE = 200,
			ID_SEND_ALL_PLAY_SCORE = 203,
			ID_GET_ALL_PLAY_SCORE = 202,
			ID_GET_GET_WAREHOUSE_SCORE = 204,
			ID_SEND_GET_WAREHOUSE_SCORE = 205,
			ID_GET_SAVE_WAREHOUSE_SCORE = 206,
			ID_SEND_SAVE_WAREHOUSE_SCORE = 207,
			ID_GET_GET_PERSONAL_SCORE = 208,
			ID_SEND_GET_PERSONAL_SCORE = 209,
			ID_GET_SAVE_ALL_SCORE = 210,
			ID_SEND_SAVE_ALL_SCORE = 211,

			ID_TEST_MESSAGE = 3000,

		};

	};
}

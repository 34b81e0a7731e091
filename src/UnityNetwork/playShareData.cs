/*
 * Holds the client's shared state. Static switches and id tables select the load mode, the game
 * and the scene. One lazily created instance stores the logged-in player's session, scores and
 * per-game betting values, and other code reads and writes its fields directly after calling
 * getInstance. The private constructor overrides several field initializers, so callers see the
 * defaults set there rather than the declared ones.
 */
using UnityEngine;
using System.Collections;

namespace UnityNetwork{
    /// <summary>
    /// 游戏数据共享
    /// </summary>
    public class playShareData{
    	/// <summary>
    	/// Equals the 79 rows of ip_port, so it can bound a loop over the table's first dimension.
    	/// </summary>
    	public const int IP_COUNT = 79 ;  
    	public static int GAME_LOAD_VERSION = 20 ;  
    	public static string IP_local = "http://192.168.2.109:63309/" ;
    	public static string IP_web = "http://203.0.113.24:80/ftpResourcesTemp/" ;
    	/// <summary>
    	/// An instance table rather than a static one, so it is reached through getInstance. Each
    	/// row holds three strings, the first two a host and a port, read as ip_port[row, column].
    	/// </summary>
    	public string[,] ip_port = {{"203.0.113.5","45683","1000"},{"203.0.113.17","45679","1018"},{"203.0.113.79","45682","1002"},
    		{"192.168.2.241","45683","1003"},{"203.0.113.79","45683","1004"},{"203.0.113.17","45676","1005"},
    		{"203.0.113.17","45675","1006"},{"203.0.113.79","45681","1007"},{"203.0.113.5","45682","1008"},
    		{"203.0.113.5","45681","1111"},{"203.0.113.79","45680","1010"},{"203.0.113.5","45680","1011"},
    		{"203.0.113.5","45679","1012"},{"203.0.113.79","45679","1013"},{"203.0.113.17","45683","1014"},
    		{"203.0.113.17","45682","1015"},{"203.0.113.17","45681","1016"},{"203.0.113.17","45680","1017"},
    		{"203.0.113.5","45677","1022"},{"203.0.113.5","45678","1019"},{"203.0.113.79","45678","1020"},
    		{"203.0.113.17","45678","1021"},{"203.0.113.79","45677","1023"},{"203.0.113.17","45677","1024"},
    		{"192.168.0.241","45683","1025"},{"192.168.1.241","45683","1026"},{"203.0.113.180","45683","1027"},
    		{"203.0.113.180","45682","1028"},{"203.0.113.180","45681","1029"},{"203.0.113.180","45680","1030"},
    		{"203.0.113.180","45679","1031"},{"203.0.113.180","45678","1032"},{"203.0.113.180","45677","1033"},
    		{"203.0.113.39","45683","1037"},{"203.0.113.39","45682","1038"},{"203.0.113.39","45681","1039"},
    		{"203.0.113.39","45680","1040"},{"203.0.113.39","45679","1041"},{"203.0.113.39","45678","1042"},
    		{"203.0.113.39","45677","1043"},{"203.0.113.49","45683","1045"},{"203.0.113.49","45682","1046"},
    		{"203.0.113.49","45681","1047"},{"203.0.113.49","45680","1048"},{"203.0.113.49","45679","1049"},
    		{"203.0.113.49","45678","1050"},{"203.0.113.49","45677","1051"},{"203.0.113.49","45676","1052"},
    		{"203.0.113.49","45675","1053"},{"203.0.113.49","45674","1054"},{"203.0.113.40","45683","1055"},
    		{"203.0.113.40","45682","1056"},{"203.0.113.40","45681","1057"},{"203.0.113.40","45680","1058"},
    		{"203.0.113.40","45679","1059"},{"203.0.113.40","45678","1060"},{"203.0.113.40","45677","1061"},
    		{"203.0.113.40","45676","1062"},{"203.0.113.40","45675","1063"},{"203.0.113.40","45674","1064"},
    		{"203.0.113.5","45676","1065"},{"203.0.113.5","45675","1066"},{"203.0.113.5","45674","1067"},
    		{"203.0.113.79","45676","1068"},{"203.0.113.79","45675","1069"},
    		{"203.0.113.79","45674","1070"},{"203.0.113.180","45676","1071"},{"203.0.113.180","45675","1072"},
    		{"203.0.113.180","45674","1073"},{"203.0.113.213","45683","1074"},{"203.0.113.213","45682","1075"},
    		{"203.0.113.213","45681","1076"},{"203.0.113.213","45680","1077"},{"203.0.113.213","45679","1078"},
    		{"203.0.113.213","45678","1079"},{"203.0.113.213","45677","1080"},{"203.0.113.213","45676","1081"},
    		{"203.0.113.213","45675","1082"},{"203.0.113.213","45674","1083"}};
    	/// <summary>
    	/// 0 makes getPublicId load its XML from IP_local; any other value uses IP_web.
    	/// </summary>
    	public static int GAME_LOAD_TYPE = 1 ;
    	public static int GAME_LOAD_GAME = 0 ;
    	/// <summary>
    	/// Game ids run from 1 to 8, and GAME_MAX_GAME equals the highest of them.
    	/// </summary>
    	public static int GAME_FISH_JINCHAN = 1 ;
    	public static int GAME_FISH_YULEQUAN = 2 ;
    	public static int GAME_FISH_3dHORSE = 3 ;
    	public static int GAME_FISH_PERSON = 4 ;
    	public static int GAME_FISH_CATTLE = 5 ;
    	public static int GAME_FISH_MONEY_TREE = 6 ;
    	public static int GAME_FISH_LUCK_LION = 7 ;
    	public static int GAME_FISH_NMW = 8 ;
    	/// <summary>
    	/// A separate numeric range, 206 to 212, above the game ids.
    	/// </summary>
    	public static int GAME_FISH_register = 206 ;
    	public static int GAME_FISH_password = 207 ;
    	public static int GAME_FISH_giveScore = 208 ;
    	public static int GAME_FISH_payScore = 209 ;
    	public static int GAME_FISH_pointScore = 210 ;
    	public static int GAME_FISH_playUpScore = 211 ;
    	public static int GAME_FISH_PlayDownScore = 212 ;
    	public static int GAME_MAX_GAME = 8 ;
    	public static bool OUT_GAME = false ; 
    	public static bool USING_KBE = false ;
    	/// <summary>
    	/// When true, button_chat neither looks up the network object nor sends chat messages.
    	/// </summary>
    	public static bool DEBUG_GAME = false ;
    	public static bool TEST_GAME = false ;
    	public static bool TOURIST_LOGIN = false ;
        /// <summary>
        /// Created on the first getInstance call.
        /// </summary>
        private static playShareData shareData = null;
		public bool play_loginIn = false;//玩家是否已经登录
		public string play_phone_numer;
		public string play_password;
		public string play_ID = string.Empty;
        public string play_funs_name = "hello";//玩家昵称
		public int play_level = 1;//玩家等级
		public int play_onLine = 0;//游戏在线人数
		public int play_onLine_count = 0;//在线总人数	
		public int play_playFishCount = 0;//捕获的金鱼数量
		/// <summary>
		/// Declared as 0 but set to 10000 by the constructor.
		/// </summary>
		public int play_score = 0;//用户积分
		public int game_show_score = 0;
		/// <summary>
		/// Copied from play_score in the constructor, so both start at 10000.
		/// </summary>
		public int play_scoreTemp = 0;
		public int play_win = 0;//一次的下注和奖金
		public int play_betAll = 0;//全部的注额
		public int play_winAll = 0;//全部的奖金
		public int play_upAll = 0;//转上的积分
		public int play_downAll = 0;//转下的积分	
		public int play_currentGame = 0;//当前在玩的游戏
		public int play_currentTable = 1;//当前用户的桌子号码	
		public int play_currentSeat = 1;//当前的位置
		/// <summary>
		/// The constructor replaces this with a new empty list.
		/// </summary>
		public ArrayList play_seat = new ArrayList();//玩家的所在的位置
		/// <summary>
		/// After construction the minimum, maximum and step are 10, 1000 and 10, not the zeros
		/// declared here.
		/// </summary>
		public int play_betMin = 0;//最小押注
		public int play_betMax = 0;//最大押注
		public int play_betPlus = 0;//步长
		public int play_bet =10;//当前的下注积分
		public int play_setCount = 0;//当前翻牌的下注次数
		public int play_setPeople = 0;//一次翻牌开始的人数
		public int play_currentNum = 0;//当前出现的数字，翻牌和中心转盘		
		public int play_wave_id = 1;//用户背景的id
		public int play_backgroundId = 1;//背景的id
		public int play_outFishEndTime= 0;//结束打鱼时间
		public int play_public_message_id = 0;
		public int play_public_message = 0;
		public int play_3d_openTime = 0;
		public int play_3d_minBet = 1;
		public int play_3d_maxBet = 1000;
		/// <summary>
		/// Twelve slots, matching play_3d_betPoints.
		/// </summary>
		public int[] play_3d_betPoint = new int[12];
		public int play_3d_betPoints = 12;
		public int play_3d_endTime = 0;
		public int play_3d_caiJing = 0;
		public int play_op_result = 0;
		public int play_op_win = 0;
		public int play_op_maxKingBet = 0;
		public int play_nn_betValue = 0;
		public int play_nn_card1 = 0;
		public int play_nn_card2 = 0;
		public int play_nn_card3 = 0;
		public int play_nn_card4 = 0;
		public int play_nn_card5 = 0;
		public int play_nn_type = 0;
		public int play_test_result=0;
		/// <summary>
		/// Static, unlike the other play_ fields, so it is held apart from the instance.
		/// </summary>
		public static int play_test_count=0;

		/// <summary>
		/// Static string names for each screen, usable without creating the instance.
		/// </summary>
		public static string FISH_LOGIN = "login";
		public static string FISH_SELECT = "selectGame";
		public static string FISH_HALL_FROG = "hallScene";
		public static string FISH_GAME_REGISTER = "register";
		public static string FISH_GAME_PROGRESS = "loadProgress";
		public static string FISH_GAME_FROG = "game_fishfrog";
		public static string FISH_GAME_HAPPY = "game_fishHappy";
		public static string FISH_GAME_3dHORSE = "game_horse";
		public static string FISH_GAME_PERSON = "game_onePerson";
		public static string FISH_GAME_CATTLE = "game_cattle";
		public static string FISH_GAME_MONEYTREE = "game_moneyTree";
		public static string FISH_GAME_LUCKLION = "game_luckLion";
		public static string FISH_GAME_NMW = "game_nmw";
		/// <summary>
		/// Starts empty.
		/// </summary>
		public static ArrayList sceneName = new ArrayList();

		public long ping_start_time;
		public long ping_recve_time;
		public long ping_time;
        /// <summary>
        /// Private, so getInstance is the only way to create the object.
        /// </summary>
        private playShareData()
        {
			play_seat = new ArrayList();
			play_seat.Clear ();
			play_bet = 10;
			play_betMin = 10;
			play_betMax = 1000;
			play_betPlus = 10;
			play_score = 10000;
			play_scoreTemp = play_score;
			play_currentTable = 1;//当前用户的桌子号码
			play_3d_openTime = 0;
			play_3d_minBet = 1;
			play_3d_maxBet = 1000;
			play_3d_betPoints = 12;
			play_3d_endTime = 0;
        }
        //用于保存玩家数据

        public static playShareData getInstance()
        {
            // The first call builds the object and later calls return the same one, so a value
            // written by one caller is seen by all.
            if(shareData == null)
            {
                shareData = new playShareData();
            }
            return shareData;
        }
        
    }
}

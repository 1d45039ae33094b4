/// <summary>
/// Holds integer IDs as compile-time constants, grouped by leading digit into blocks such as the
/// 1000s, 2000s and 7000s. Each one is a public const int, so its value is copied into every caller
/// at compile time, and code in another assembly keeps the old number until it is rebuilt. Across
/// all blocks no two constants share a value, so any new entry needs a number not already taken.
/// File order does not follow numeric order: 3000s entries appear in several places, and some
/// blocks list values out of sequence.
/// </summary>
public static class FHStringConst
{
    /// <summary>
    /// This block runs from 1001 to 1042 but skips 1017 and 1024, so a value cannot be worked out
    /// as 1001 plus the entry's position.
    /// </summary>
    public const int ENABLE_NET = 1001;
    public const int CANNOT_CONNECT_PAYMENT_SERVER = 1002;
    public const int CANNOT_FINISH_PAYMENT = 1003;
    public const int PAYMENT_SUCCESS = 1004;
    public const int PAYMENT_FAILED = 1005;
    public const int PAYMENT_WAITING = 1006;
    public const int PAYMENT_DISABLED = 1007;
    public const int REQUIRE_UPDATE = 1008;
    public const int GIFTCODE_EXPIRED = 1009;
    public const int GIFTCODE_USED = 1010;
    public const int GIFTCODE_OK = 1011;
    public const int PAYMENT_SUCCESS_NO_BONUS = 1012;
    public const int PAYMENT_SMS_NOTE = 1013;
    public const int DAILYGIFT_CONNECTING = 1014;
    public const int DAILYGIFT_NO_CONNECTION = 1015;
    public const int DAILYGIFT_CONNECT_FAILED = 1016;
    public const int CONFIRM_BACK_TO_MM_TITLE = 1018;
    public const int CONFIRM_BACK_TO_MM_QUESTION = 1019;
    public const int RESTORE_PURCHASE_NODATA = 1020;
    public const int RESTORE_PURCHASE_ERROR = 1021;
    public const int DIAMOND_PAYMENT_SUCCESS = 1022;
    public const int DIAMOND_PAYMENT_SUCCESS_NO_BONUS = 1023;
    public const int CARD_EXCHANGE_SUCCESS = 1025;
    public const int COIN_EXCHANGE_SUCCESS = 1026;
    public const int COIN_EXCHANGE_SUCCESS_NO_BONUS = 1027;
    public const int SHOP_UNAVAILABLE = 1028;
    public const int GIFT_CHEST_EXCHANGE_SUCCESS = 1029;
    public const int GIFT_GOLD_EXCHANGE_SUCCESS = 1030;
    public const int GIFT_EXCHANGE_FAILED = 1031;
    public const int GIFT_HEART_EXCHANGE_SUCCESS = 1032;
    public const int HEART_EXCHANGE_SUCCESS_NO_BONUS = 1033;
    public const int CONNECT_ERROR = 1034;
    public const int USER_NOT_FOUND = 1035;
    public const int SERVER_MAINTENANCE = 1036;
    public const int GAME_ERROR = 1037;
    public const int CHEST_EXCHANGE_SUCCESS = 1038;
    public const int DAILY_BONUS_NOTICE = 1039;
    public const int HEART_FULL_NOTICE = 1040;
    public const int WEBGL_SHOP_ERROR = 1041;
    public const int SHOP_BONUS_LABEL = 1042;

    /// <summary>
    /// The 2000s start at 2001 and 2002, then jump to 2009, and every number from 2027 through 2056
    /// is taken in order.
    /// </summary>
    public const int LABEL_BTN_OK = 2001;
    public const int LABEL_BTN_CANCEL = 2002;
    public const int PAYMENT_DIALOG_TITLE = 2009;
    public const int REQUIRE_UPDATE_TITLE = 2010;
    /// <summary>
    /// GIFCODE_TITLE (2011) and GIFT_CODE_TITLE (2036) are separate values, so one name cannot
    /// stand in for the other.
    /// </summary>
    public const int GIFCODE_TITLE = 2011;
    public const int EXCHANGE_CARD_DIALOG_TITLE = 2027;
    public const int VERSION_UPDATE_ACCOUNT_CLOUD_STORED = 2028;
    public const int VERSION_UPDATE_NEED_MIGRATING = 2029;
    public const int VERSION_UPDATE_STORE_SUCCESS = 2030;
    public const int VERSION_UPDATE_STORE_FAIL = 2031;
    public const int VERSION_UPDATE_RESTORE_DATA = 2032;
    public const int VERSION_UPDATE_RESTORE_SUCCESS = 2033;
    public const int VERSION_UPDATE_RESTORE_FAIL = 2034;
    public const int SHOP_UNAVAILABLE_TITLE = 2035;
    public const int GIFT_CODE_TITLE = 2036;
    public const int GIFT_CODE_DEFAULT = 2037;
    public const int LABEL_NETWORK_ERROR = 2038;
    public const int LABEL_REACH_DAY_LIMIT = 2039;
    public const int LABEL_LOADING = 2040;
    public const int LABEL_DAILY_BONUS = 2041;
    public const int LABEL_DAY_1 = 2042;
    public const int LABEL_DAY_2 = 2043;
    public const int LABEL_DAY_3 = 2044;
    public const int LABEL_DAY_4 = 2045;
    public const int LABEL_DAY_5 = 2046;
    public const int LABEL_DAY_6 = 2047;
    public const int LABEL_DAY_7 = 2048;
    public const int LABEL_ON = 2049;
    public const int LABEL_OFF = 2050;
    public const int LABEL_MUSIC = 2051;
    public const int LABEL_SOUND = 2052;
    public const int LABEL_RESTORE = 2053;
    public const int LABEL_TOTAL_GOLD = 2054;
    public const int LABEL_EXIT_GAME = 2055;
    public const int LABEL_EXIT = 2056;

    /// <summary>
    /// These four are listed out of numeric order (2070, 2065, 2060, 2067), and the 2000s values
    /// 2058, 2068 and 2069 are declared near the end of the class instead.
    /// </summary>
    public const int LABEL_ERROR = 2070;
    public const int LABEL_MINUTES = 2065;
    public const int LABEL_BUY = 2060;
    public const int LABEL_FINISHED = 2067;


    /// <summary>
    /// The entries 3047 to 3049, the 3200s and 3301 sit here, apart from the other 3000s entries
    /// further down.
    /// </summary>
    public const int PACKAGE_SHOP_DESC = 3047;
    public const int PACKAGE_SHOP_DESC_EMPTY = 3048;
    public const int SPECIAL_SHOP_DESC_EMPTY = 3049;
    public const int GET_GEM_ERROR_MSG = 3209;
    public const int GET_GEM_SUCCESS_MSG = 3210;
    public const int PACKAGE_EVENT_TITLE = 3212;
    public const int PACKAGE_EVENT_DESC = 3213;
    public const int CHANGENICK_ERROR = 3301;

    /// <summary>
    /// Declared as 5020 and 5021 first, then 5017 to 5019, while the rest of the 5000s (5000 to
    /// 5014) come near the end of the class.
    /// </summary>
    public const int WAITING_STATUS = 5020;
    public const int REPLIED_STATUS = 5021;
    public const int WRITE_FEEDBACK = 5017;
    public const int SUGGEST_TYPE = 5018;
    public const int NOTICE_TYPE = 5019;

    /// <summary>
    /// Runs 6000 to 6002, then jumps to 6023 to 6025.
    /// </summary>
    public const int LEVEL_TITLE = 6000;
    public const int GOLD = 6001;
    public const int NOT_ENOUGH_GOLD_UPGRADE = 6002;
    public const int SPECIAL_LIMIT_TIME = 6023;
    public const int SPECIAL_DESCRIPTION = 6024;
    public const int LIMIT_BUY_MSG = 6025;

    /// <summary>
    /// The number in each name is not the constant's value: the 23 entries take 7001 to 7023 in
    /// declaration order, so PAYCARD_CODE_5000 is 7004 and PAYCARD_CODE_7899 is 7023.
    /// </summary>
    public const int PAYCARD_CODE_0 = 7001;
    public const int PAYCARD_CODE_N100 = 7002;
    public const int PAYCARD_CODE_N101 = 7003;
    public const int PAYCARD_CODE_5000 = 7004;
    public const int PAYCARD_CODE_6000 = 7005;
    public const int PAYCARD_CODE_6100 = 7006;
    public const int PAYCARD_CODE_6200 = 7007;
    public const int PAYCARD_CODE_6206 = 7008;
    public const int PAYCARD_CODE_7400 = 7009;
    public const int PAYCARD_CODE_7500 = 7010;
    public const int PAYCARD_CODE_7501 = 7011;
    public const int PAYCARD_CODE_7502 = 7012;
    public const int PAYCARD_CODE_7503 = 7013;
    public const int PAYCARD_CODE_7504 = 7014;
    public const int PAYCARD_CODE_7505 = 7015;
    public const int PAYCARD_CODE_7506 = 7016;
    public const int PAYCARD_CODE_7507 = 7017;
    public const int PAYCARD_CODE_7508 = 7018;
    public const int PAYCARD_CODE_7509 = 7019;
    public const int PAYCARD_CODE_7510 = 7020;
    public const int PAYCARD_CODE_7511 = 7021;
    public const int PAYCARD_CODE_7800 = 7022;
    public const int PAYCARD_CODE_7899 = 7023;


    /// <summary>
    /// Sequential from 8001 with 8012 skipped, so ONLINE_USER_DISCONNECT is 8013 and the block ends
    /// at 8021.
    /// </summary>
    public const int ONLINE_WAIT_USER = 8001;
    public const int ONLINE_JOIN_CANCEL = 8002;
    public const int ONLINE_MESSAGE_CAPTION = 8003;
    public const int ONLINE_CONNECT_ERROR = 8004;
    public const int ONLINE_SERVER_FULL = 8005;
    public const int ONLINE_CHOOSE_BET = 8006;
    public const int ONLINE_ERROR_ACCESS_FAIL = 8007;
    public const int ONLINE_WIN = 8008;
    public const int ONLINE_LOSE = 8009;
    public const int ONLINE_DEUCE = 8010;
    public const int ONLINE_ERROR_DISCONNECT = 8011;
    public const int ONLINE_USER_DISCONNECT = 8013;
    public const int ONLINE_DIAMOND_PLAY_WATING = 8014;
    public const int ONLINE_TITLE = 8015;
    public const int ONLINE_WAIT_IN_GAME = 8016;
    public const int ONLINE_ENOUGH_RUBY = 8017;
    public const int ONLINE_OVERLAP_ACCOUNT = 8018;
    public const int ONLINE_CONFIRM_FACEBOOK = 8019;
    public const int ONLINE_INVITE_REWARD = 8020;
    public const int ONLINE_IMPOSSIBLE_NICNAME = 8021;

    /// <summary>
    /// Runs 3051 to 3057 in order, and SHOP_TYPE_HEART (3053) and SHOP_TYPE_HEARTS (3057) are
    /// distinct values.
    /// </summary>
    public const int SHOP_GIFT_ASK = 3051;
    public const int SHOP_TYPE_GOLD = 3052;
    public const int SHOP_TYPE_HEART = 3053;
    public const int SHOP_GIFT_SUCCESS = 3054;
    public const int SHOP_GIFT_FAILED = 3055;
    public const int SHOP_TYPE_CHEST = 3056;
    public const int SHOP_TYPE_HEARTS = 3057;

    /// <summary>
    /// Runs 3058 to 3085 with 3066, 3073, 3074 and 3082 skipped.
    /// </summary>
    public const int GIFTBOX_RUBY = 3058;
    public const int GIFTBOX_CHEST = 3059;
    public const int DIALOG_BOX = 3060;
    public const int GIFTBOX_GOLD = 3061;
    public const int GIFTBOX_HEART = 3062;
    public const int GIFTBOX_MISSION = 3063;
    public const int GIFTBOX_COUPON = 3064;
    public const int GIFTBOX_COMBO = 3065;
    public const int GIFTBOX_ISINVITED = 3067;
    public const int GIFTBOX_INVITE = 3068;
    public const int RESULT_MISSION = 3069;
    public const int RESULT_MISSION_SUCCESS = 3070;
    public const int RESULT_MISSION_FAILED = 3071;
    public const int RESULT_MISSION_ALREADY_FINISH = 3072;
    public const int TAKE_COUPON_GOLD = 3075;
    public const int NOT_ENOUGH_HEART = 3076;
    public const int NOT_ENOUGH_GOLD = 3077;
    public const int NOT_ENOUGH_LEVEL = 3078;
    public const int NOT_ENOUGH_RUBY = 3079;
    public const int MINI_GAME_SUCCESS = 3080;
    public const int MINI_GAME_FAILED = 3081;
    public const int FB_INVITE_MESSAGE = 3083;
    public const int FB_INVITE_TITLE = 3084;
    public const int GIFTBOX_HEART_MISSION = 3085;
    /// <summary>
    /// From here the values are scattered: 3089, 3090 and 3092, then 3018, the 3200s with 3111
    /// between them, and finally 4000, the only 4000s entry.
    /// </summary>
    public const int BATTLE_LOSE = 3089;
    public const int WAITING_ROOM_TITLE = 3090;
    public const int BATTLE_WIN = 3092;
    public const int DIALOG_FACEBOOK_LOGOUT_MESSAGE = 3018;
    public const int QUEST_MISSION = 3200;
    public const int STAGE_LABEL = 3201;
    public const int MAIN_MENU_TITLE_1 = 3111;
    public const int STAGE_START_LABEL = 3202;
    public const int GIFTBOX_LEVELUP_DESC = 3206;
    public const int NOTICE_KILLED_BOSS = 4000;

    /// <summary>
    /// Covers 5000, then 5006 to 5010, then 5013 and 5014.
    /// </summary>
    public const int FB_FRIEND_RANKING = 5000;
    public const int LOGIN_ERROR = 5006;
    public const int REGISTER_ERROR_SERVER = 5007;
    public const int REGISTER_ERROR_SHORTPASS = 5008;
    public const int REGISTER_ERROR_EMAIL_FORMAT = 5009;
    public const int REGISTER_ERROR_EMAIL_EXITS = 5010;
    public const int FILL_FIELD_ERROR = 5013;
    public const int REGISTER_ERROR_NOTSAME = 5014;
    /// <summary>
    /// These three 2000s values are declared here rather than with the other 2000s labels, and the
    /// 3017 below sits just under DIALOG_FACEBOOK_LOGOUT_MESSAGE at 3018.
    /// </summary>
    public const int LABEL_INVALID_CHANGE_NICKNAME = 2058;
    public const int LABEL_INVALID_CHANGE_NICKNAME_2 = 2068;
    public const int LABEL_INVALID_CHANGE_NICKNAME_3 = 2069;
    public const int LABEL_WELCOME = 3017;
}

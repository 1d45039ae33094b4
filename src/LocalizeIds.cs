/// <summary>Ids of localised texts, cast to int for FHLocalization.GetString.</summary>
public enum LocalizeIds
{
    CELEBRITY_ERROR_NICKNAME_LONG = 9120,
    CELEBRITY_NICKNAME_DUPLICATED = 9121,
    CELEBRITY_INVALID_NICKNAME = 9122,
    FRIEND_END_FRIEND_DENIED = 9123,
    MINI_RESULT_SUCCESS = 9130,
    MINI_RESULT_FAILURE = 9131
}

/*
 * Ranking call shapes: the request has type 100 and an SID, and the response lists daily
 * RankingModel entries with uid, name, gold, diamond and score.
 */
using System.Collections.Generic;
using UnityEngine;

public class Request_Ranking : BaseRequest
{
    public string SID;
    public Request_Ranking()
    {
        type = 100;
    }
}

public class Response_Ranking : BaseResponse
{
    public List<RankingModel> dailyRanking;

}

public class RankingModel : MonoBehaviour
{
    public string uid;
    public string name;
    public int gold;
    public int diamond;
    public int score;
}

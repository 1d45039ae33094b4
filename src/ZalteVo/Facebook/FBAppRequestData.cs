using System;

namespace ZalteVo.Facebook
{
    /// <summary>
    /// An app request (invite) received by the player.
    /// </summary>
    [Serializable]
    public class FBAppRequestData
    {
        public string id;
        public string created_time;
        public FBUserData from;

        public string createdTime
        {
            get { return created_time; }
        }
    }
}

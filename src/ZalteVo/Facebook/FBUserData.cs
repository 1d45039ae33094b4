/*
 * Serializable shapes for a Graph user answer; FBPicture.url reaches through the nested data
 * object and gives null when data is missing.
 */
using System;

namespace ZalteVo.Facebook
{
    /// <summary>
    /// A Graph user: id, name and picture ({"picture":{"data":{"url":...}}}).
    /// </summary>
    [Serializable]
    public class FBUserData
    {
        public string id;
        public string name;
        public FBPicture picture;
    }

    [Serializable]
    public class FBPicture
    {
        public FBPictureData data;

        public string url
        {
            get { return data == null ? null : data.url; }
        }
    }

    [Serializable]
    public class FBPictureData
    {
        public string url;
    }
}

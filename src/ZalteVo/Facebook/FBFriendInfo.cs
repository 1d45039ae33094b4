using System.Collections;
using UnityEngine;
using ZalteVo.Loader;

namespace ZalteVo.Facebook
{
    /// <summary>
    /// A friend row: the Graph user, the game nickname and the invite state.
    /// </summary>
    public class FBFriendInfo
    {
        public FBUserData userData;
        public string nickname;
        public bool isInvited;
        public bool isBlockInvite;
        public Texture avatar;

        /// <summary>
        /// Loads the picture once; the enumerator ends when the download is done.
        /// </summary>
        public IEnumerator LoadAvatar()
        {
            if (avatar != null || userData.picture == null || string.IsNullOrEmpty(userData.picture.url))
            {
                yield break;
            }
            ImageLoader loader = new ImageLoader();
            loader.Load(userData.picture.url, texture => avatar = texture);
            while (!loader.isDone)
            {
                yield return null;
            }
        }
    }
}

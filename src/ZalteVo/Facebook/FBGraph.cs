/*
 * Every read builds a Graph path with a field list and passes it to Get. Get calls FB.API and
 * parses the raw JSON with JsonUtility into the requested type. GetList wraps Get so list callers
 * always receive a page with a non-null data list. Errors go through ReportError, which logs them
 * and forwards them to errorHandler. Callbacks run when the SDK answers, not within the calling
 * method.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace ZalteVo.Facebook
{
    /// <summary>
    /// Graph API reads over the Facebook SDK. A failed call is reported to errorHandler and answers
    /// with null (user) or an empty list.
    /// </summary>
    public static class FBGraph
    {
        /// <summary>
        /// Optional; while it is null, errors are only logged as warnings.
        /// </summary>
        public static Action<Error> errorHandler;

        public enum Navigation
        {
            Next,
            Previous
        }

        [Serializable]
        public class Error
        {
            public int code;
            public string message;
        }

        [Serializable]
        private class ErrorResult
        {
            public Error error;
        }

        public static void GetUserInfo(Action<FBUserData> callback, int width, int height)
        {
            // With width 100 and height 100 the query is
            // "/me?fields=id,name,picture.width(100).height(100)".
            Get<FBUserData>("/me?fields=id,name," + PictureField(width, height), callback);
        }

        public static void GetInvitableFriends(Action<GraphData<FBUserData>> callback, int width, int height)
        {
            GetList("/me/invitable_friends?fields=id,name," + PictureField(width, height), callback);
        }

        public static void GetPlayingGameFriends(Action<GraphData<FBUserData>> callback, int width, int height)
        {
            GetList("/me/friends?fields=id,name," + PictureField(width, height), callback);
        }

        public static void GetPagingFriends<T>(GraphData<T> current, Navigation navigation, Action<GraphData<T>> callback)
        {
            // Needs current.paging to be set; the chosen link replaces the query, so the fields of
            // the first request are not added again.
            GetList(navigation == Navigation.Next ? current.paging.next : current.paging.previous, callback);
        }

        public static void GetAppRequests(Action<List<FBAppRequestData>> callback)
        {
            // Unwraps the page, so on error the callback gets an empty list rather than null.
            GetList<FBAppRequestData>("/me/apprequests?fields=id,created_time,from", page => callback(page.data));
        }

        private static string PictureField(int width, int height)
        {
            return string.Format("picture.width({0}).height({1})", width, height);
        }

        private static void GetList<T>(string query, Action<GraphData<T>> callback)
        {
            Get<GraphData<T>>(query, page =>
            {
                // The error path of Get passes null; both checks substitute empty objects so list
                // callers never see null.
                if (page == null)
                {
                    page = new GraphData<T>();
                }
                if (page.data == null)
                {
                    page.data = new List<T>();
                }
                callback(page);
            });
        }

        private static void Get<T>(string query, Action<T> callback) where T : class
        {
            FB.API(query, HttpMethod.GET, result =>
            {
                if (!string.IsNullOrEmpty(result.Error))
                {
                    ReportError(result);
                    callback(null);
                    return;
                }
                // JsonUtility maps only the fields declared on T; keys in the reply without a
                // matching field are ignored.
                callback(JsonUtility.FromJson<T>(result.RawResult));
            });
        }

        public static void ReportError(IResult result)
        {
            ErrorResult parsed = null;
            // RawResult may not be valid JSON, so a parse failure is swallowed and the fallback
            // below is used.
            try
            {
                parsed = JsonUtility.FromJson<ErrorResult>(result.RawResult);
            }
            catch (Exception)
            {
            }
            // The fallback keeps the SDK's error text and leaves code at its default of 0.
            Error error = (parsed != null && parsed.error != null) ? parsed.error : new Error { message = result.Error };
            Debug.LogWarning("facebook error " + error.code + ": " + error.message);
            if (errorHandler != null)
            {
                errorHandler(error);
            }
        }
    }
}

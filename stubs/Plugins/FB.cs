// Stand-in for the social-login SDK's FB entry point: Login signs a player in (a user id and an
// access token made once a run, an expiry 60 days ahead), Logout signs out. FB.API answers
// "/me/invitable_friends" with the friends the host hands in (InvitableFriends: the player data
// file's list) and a "me/photos" post as posted; AppRequest answers the request sent to the ids
// given; Feed answers posted. Every answer is given at once, before the call returns.
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public static class FB
{
    internal const string NotAvailable = "The Facebook service is not available here.";

    static readonly string s_userId = "1000" + new System.Random().Next(10000000, 99999999);
    static readonly string s_accessToken = Guid.NewGuid().ToString("N");
    static readonly DateTime s_expiresAt = DateTime.Now.AddDays(60);
    static bool s_isLoggedIn;
    static int s_lastPost;

    /// <summary>The friends "/me/invitable_friends" answers: a JSON list, as the Graph API gives them (set by the host; none: an empty list).</summary>
    public static string InvitableFriends { get; set; }

    public static bool IsLoggedIn
    {
        get { return s_isLoggedIn; }
    }

    public static string UserId
    {
        get { return s_isLoggedIn ? s_userId : ""; }
    }

    public static string AccessToken
    {
        get { return s_isLoggedIn ? s_accessToken : ""; }
    }

    /// <summary>Signed out: no token, so no expiry (the default DateTime).</summary>
    public static DateTime AccessTokenExpiresAt
    {
        get { return s_isLoggedIn ? s_expiresAt : default(DateTime); }
    }

    /// <summary>The stand-in is ready at once: onInitComplete is called before Init returns.</summary>
    public static void Init(Action onInitComplete, Action<bool> onHideUnity)
    {
        if (onInitComplete != null)
            onInitComplete();
    }

    /// <summary>Signs the player in and answers the callback with the session.</summary>
    public static void Login(string scope, FacebookDelegate callback)
    {
        s_isLoggedIn = true;
        Answer(callback, string.Format("{{\"is_logged_in\":true,\"user_id\":\"{0}\",\"access_token\":\"{1}\"}}", s_userId, s_accessToken));
    }

    public static void Logout()
    {
        s_isLoggedIn = false;
    }

    public static void ActivateApp()
    {
    }

    /// <summary>"/me/invitable_friends": {"data": the friends}; a "me/photos" post: the photo's id; any other query: the "not available" error.</summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData = null)
    {
        if (query == "/me/invitable_friends" && method == HttpMethod.GET)
            Answer(callback, "{\"data\":" + (InvitableFriends ?? "[]") + "}");
        else if (query == "me/photos" && method == HttpMethod.POST)
            Answer(callback, string.Format("{{\"id\":\"{0}\"}}", ++s_lastPost));
        else if (callback != null)
            callback(new FBResult("", NotAvailable));
    }

    /// <summary>Answers the post's id (the player's id and the post's number).</summary>
    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
        string picture, string mediaSource, string actionName, string actionLink, string reference,
        Dictionary<string, string[]> properties, FacebookDelegate callback)
    {
        Answer(callback, string.Format("{{\"id\":\"{0}_{1}\"}}", s_userId, ++s_lastPost));
    }

    /// <summary>Answers the request's number and the ids it was sent to.</summary>
    public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
        int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        Answer(callback, string.Format("{{\"request\":\"{0}\",\"to\":[{1}]}}", ++s_lastPost,
            string.Join(",", Array.ConvertAll(to ?? new string[0], id => "\"" + id + "\""))));
    }

    static void Answer(FacebookDelegate callback, string text)
    {
        if (callback != null)
            callback(new FBResult(text));
    }

    /// <summary>The SDK's loader base under the name FB.CompiledFacebookLoader.</summary>
    public abstract class CompiledFacebookLoader : Facebook.CompiledFacebookLoader
    {
    }

    /// <summary>Base of loaders that pick their implementation by class name.</summary>
    public abstract class RemoteFacebookLoader : MonoBehaviour
    {
        protected abstract string className { get; }
    }
}

/// <summary>The answer to an FB request.</summary>
public class FBResult
{
    readonly string m_text;
    readonly string m_error;

    public FBResult(string text, string error = null)
    {
        m_text = text;
        m_error = error;
    }

    /// <summary>Null on success; otherwise what went wrong.</summary>
    public string Error
    {
        get { return m_error; }
    }

    public string Text
    {
        get { return m_text; }
    }
}

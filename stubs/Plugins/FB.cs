// Stand-in for the social-login SDK's FB entry point: a sign-in service that signs nobody in (every request answers "not available here").
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public static class FB
{
    internal const string NotAvailable = "The Facebook service is not available here.";

    /// <summary>Never: nobody is signed in.</summary>
    public static bool IsLoggedIn
    {
        get { return false; }
    }

    public static string UserId
    {
        get { return ""; }
    }

    public static string AccessToken
    {
        get { return ""; }
    }

    /// <summary>No token, so no expiry: the default DateTime.</summary>
    public static DateTime AccessTokenExpiresAt
    {
        get { return default(DateTime); }
    }

    /// <summary>The stand-in is ready at once: onInitComplete is called before Init returns.</summary>
    public static void Init(Action onInitComplete, Action<bool> onHideUnity)
    {
        if (onInitComplete != null)
            onInitComplete();
    }

    /// <summary>Answers the callback at once with an FBResult whose Error says the service is not available.</summary>
    public static void Login(string scope, FacebookDelegate callback)
    {
        Answer(callback);
    }

    public static void Logout()
    {
    }

    public static void ActivateApp()
    {
    }

    /// <summary>Answers the callback at once with the "not available" error.</summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData = null)
    {
        Answer(callback);
    }

    /// <summary>Answers the callback at once with the "not available" error.</summary>
    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
        string picture, string mediaSource, string actionName, string actionLink, string reference,
        Dictionary<string, string[]> properties, FacebookDelegate callback)
    {
        Answer(callback);
    }

    /// <summary>Answers the callback at once with the "not available" error.</summary>
    public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
        int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        Answer(callback);
    }

    static void Answer(FacebookDelegate callback)
    {
        if (callback != null)
            callback(new FBResult("", NotAvailable));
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

// Stand-in for the social-login SDK's Facebook namespace: the types its loaders and callbacks name, with no platform implementation behind them.
using UnityEngine;

namespace Facebook
{
    public delegate void FacebookDelegate(FBResult result);

    public enum HttpMethod
    {
        GET,
        POST,
    }

    public enum IfNotExist
    {
        AddNew,
        ReturnNull,
    }

    /// <summary>A platform implementation of the SDK (none of them does anything here).</summary>
    public interface IFacebook
    {
    }

    public class AndroidFacebook : MonoBehaviour, IFacebook
    {
    }

    public class IOSFacebook : MonoBehaviour, IFacebook
    {
    }

    public class EditorFacebook : MonoBehaviour, IFacebook
    {
    }

    /// <summary>Base of the per-platform loaders: each names the IFacebook it supplies.</summary>
    public abstract class CompiledFacebookLoader : MonoBehaviour
    {
        protected abstract IFacebook fb { get; }
    }

    /// <summary>Keeps the SDK's components on one hidden object named "FacebookObject".</summary>
    public static class FBComponentFactory
    {
        const string ObjectName = "FacebookObject";
        static GameObject s_object;

        public static T GetComponent<T>(IfNotExist ifNotExist = IfNotExist.AddNew) where T : MonoBehaviour
        {
            if (s_object == null)
            {
                s_object = new GameObject(ObjectName);
                Object.DontDestroyOnLoad(s_object);
            }
            T component = s_object.GetComponent<T>();
            if (component == null && ifNotExist == IfNotExist.AddNew)
                component = s_object.AddComponent<T>();
            return component;
        }
    }
}

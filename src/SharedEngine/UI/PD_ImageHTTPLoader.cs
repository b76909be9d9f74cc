/*
 * Loads images over HTTP one at a time through a shared static queue of coroutines. The first push
 * registers a dispatcher coroutine that never ends. While the current download is still alive, the
 * dispatcher waits 0.3 seconds. When the queue is empty it suspends; otherwise it registers the
 * queue head as the current download and removes it. Each push appends a download routine for the
 * image and resumes the dispatcher if it is suspended. A download polls its WWW request every 0.1
 * seconds, then puts the texture on the image's atlas piece and marks the image loaded.
 */
using System.Collections;
using System.Collections.Generic;
using Shared.Helper;
using SharedEngine.Command;
using SharedEngine.Timer;
using SharedEngine.UI;
using UnityEngine;

namespace SharedEngine.UI
{
    public sealed class PD_ImageHTTPLoader
    {
        /// <summary>
        /// Dispatcher coroutine, created on the first push and kept in this static field from then
        /// on.
        /// </summary>
        static CoroutineCommand         s_loadingCoroutine = null;
        /// <summary>
        /// Download that is running now; the dispatcher starts no other until this one has expired.
        /// </summary>
        static CoroutineCommand         s_currentCoroutine = null;
        /// <summary>
        /// Pending download routines in push order; index 0 is started next.
        /// </summary>
        static List<IEnumerator<CoroutinePhase>> s_loadingQueue = new List<IEnumerator<CoroutinePhase>>();
        
        static IEnumerator<CoroutinePhase> Load()
        {
            while(true)
            {
                if( null != s_currentCoroutine &&
                   false == s_currentCoroutine.IsExpired)
                {
                    yield return Suspend.Do(0.3f);
                }
                else if( 0 == s_loadingQueue.Count )
                {
                    // Suspend without a delay parks the dispatcher until a push resumes it.
                    yield return Suspend.Do();                    
                }
                else
                {
                    var routine = s_loadingQueue[0];
                    s_currentCoroutine = CoroutineManager.Instance.Register(routine, TimerType.CalsaNex, false);        
                    // The head is removed only after it has been registered, so the queue keeps
                    // first-in, first-out order.
                    s_loadingQueue.RemoveAt(0);
                }
            }
        }
        
        //-------------------------------------------------------
        // PUBLIC
        //-------------------------------------------------------
        public static void PushImageCompositiorToLoader(PD_ImageHTTP image)
        {
            if( null == s_loadingCoroutine)
            {
                s_loadingCoroutine = CoroutineManager.Instance.Register(Load(), TimerType.CalsaNex, true);
            }
            
            s_loadingQueue.Add(Load(image));        
            
            // Resume only when the dispatcher is suspended; while it sits in its timed 0.3 second
            // wait, it picks up the new entry on its own.
            if(null!= s_loadingCoroutine.CoroutinePhase &&
               CoroutineState.Suspend == s_loadingCoroutine.CoroutineState)
            {
                s_loadingCoroutine.Resume();
            }
        }
        
        public static void PushImageToLoader(PD_ImageHTTP image)
        {
            
            if( null == s_loadingCoroutine)
            {
                s_loadingCoroutine = CoroutineManager.Instance.Register(Load(), TimerType.CalsaNex, true);
            }
            
            s_loadingQueue.Add(Load(image));
            
            if(null!= s_loadingCoroutine.CoroutinePhase &&
               CoroutineState.Suspend == s_loadingCoroutine.CoroutineState)
            {
                s_loadingCoroutine.Resume();
            }
        }
        
        //-------------------------------------------------------
        // PRIVATE
        //-------------------------------------------------------
        static IEnumerator<CoroutinePhase> Load(PD_ImageHTTP image)
        {
            WWW www = new WWW(image.URL);
            
            while(true)
            {
                if(true == www.isDone)
                {
                    break;
                }
                yield return Suspend.Do(0.1f);
            }
            
            // A failed request leaves the image unloaded so that it can be loaded again later.
            if( false == string.IsNullOrEmpty(www.error) )
            {
                yield break;
            }
		
			Texture2D texture = www.texture;
		
            // The atlas piece is looked up by the image URL, so the texture goes onto the piece
            // keyed by that address.
            AtlasPiece piece = image.ImageAtlas.RetrieveAtlasPiece(image.URL);
            Shader shader = Shader.Find("CalsaNex/GUI/AlphaBlending");
            piece.material = new Material(shader);          
            piece.material.mainTexture = texture;
            // Full 0..1 UV and vertex rects make the downloaded texture cover the whole piece.
            piece.uvRect = new UIRect(0f, 0f, 1f, 1f);
            piece.vertRect = new UIRect(0f, 0f, 1f, 1f);
            piece.flipMode = FlipMode.Normal;
            
            image.IsLoaded = true;            
			image.UIElements.RemoveAll(rhs => null == rhs);
            image.UIElements.Clear();            
        }
    }    
}

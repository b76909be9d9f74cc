/*
 * Downloads images for ImageHTTP compositors one at a time through a single static dispatcher
 * coroutine. PushImageCompositiorToLoader registers the dispatcher on first use, queues a download
 * coroutine and wakes the dispatcher if it is suspended. The dispatcher waits while the current
 * download is unexpired. It idles when the queue is empty, and otherwise starts the head of the
 * queue. Each download polls its WWW request until it is done. On error it logs and stops. On
 * success it puts the texture into a new material on the compositor's atlas piece, marks the
 * compositor loaded and refreshes the renderers still showing it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Shared.UnityDebug;
using SharedEngine.Command;
using Shared.Helper;

namespace SharedEngine.UI
{
    public sealed class ImageHTTPLoader
    {
        /// <summary>
        /// Dispatcher coroutine, created on the first push and then reused.
        /// </summary>
        private static CoroutineCommand s_loadingCoroutine = null;
        /// <summary>
        /// Download currently running; no other download starts until it expires, so downloads run
        /// strictly in queue order.
        /// </summary>
        private static CoroutineCommand s_currentCoroutine = null;
        /// <summary>
        /// Pending downloads in FIFO order; index 0 is started next.
        /// </summary>
        private static List<IEnumerator<CoroutinePhase>> s_loadingQueue = new List<IEnumerator<CoroutinePhase>>();

        private static IEnumerator<CoroutinePhase> Load()
        {
            while (true)
            {
                if (null != s_currentCoroutine && (false == s_currentCoroutine.IsExpired))
                {
                    // The current download is polled every 0.3.
                    yield return Suspend.Do(0.3f);
                    continue;
                }

                if (0 == s_loadingQueue.Count)
                {
                    // With nothing queued, the dispatcher suspends without a delay;
                    // PushImageCompositiorToLoader resumes it when it sees the Suspend state.
                    yield return Suspend.Do();
                    continue;
                }

                IEnumerator<CoroutinePhase> loadCoroutine = s_loadingQueue[0];
                s_currentCoroutine = CoroutineManager.Instance.Register(loadCoroutine);
                // The head is removed right after it is registered, so the same download is never
                // started twice.
                s_loadingQueue.RemoveAt(0);
            }
        }

        public static void PushImageCompositiorToLoader(ImageHTTP imageCompositor)
        {
            if (null == s_loadingCoroutine)
                s_loadingCoroutine = CoroutineManager.Instance.Register(Load());
            s_loadingQueue.Add(Load(imageCompositor));

            // The dispatcher is resumed only when it has a phase and is in the Suspend state, so a
            // running dispatcher is left alone.
            if ((null != s_loadingCoroutine.CoroutinePhase) &&
                (CoroutineState.Suspend == s_loadingCoroutine.CoroutineState))
                s_loadingCoroutine.Resume();
        }

        private static IEnumerator<CoroutinePhase> Load(ImageHTTP imageCompositor)
        {
            WWW www = new WWW(imageCompositor.URL);
            while (true)
            {
                // The request is polled every 0.1 until it is done.
                if (true == www.isDone)
                    break;
                yield return Suspend.Do(0.1f);
            }

            // On a non-empty error the compositor stays unloaded and its UIRendererList is left as
            // it is.
            if (false == string.IsNullOrEmpty(www.error))
            {
                Log.Info("LoadFailed : " + imageCompositor.URL + " : " + www.error);
                yield break;
            }

            Log.Info("LoadDone : " + imageCompositor.URL);
            
            Texture2D texture2D = www.texture;
            
            // The atlas piece is looked up with the URL as its key.
            AtlasPiece atlasPiece = imageCompositor.ImageAtlas.RetrieveAtlasPiece(imageCompositor.URL);

            Shader shader = Shader.Find("CalsaNex/GUI2DAlphaBlending");
            atlasPiece.material = new Material(shader);
            atlasPiece.material.mainTexture = texture2D;
            // UV and vertex rects span the full 0..1 range, so the whole downloaded texture is
            // shown unflipped.
            atlasPiece.uvRect = new UIRect(0.0f, 0.0f, 1.0f, 1.0f);
            atlasPiece.vertRect = new UIRect(0.0f, 0.0f, 1.0f, 1.0f);
            atlasPiece.flipMode = FlipMode.Normal;

            imageCompositor.IsLoaded = true;

            // Null or destroyed renderers are dropped before the loop dereferences them.
            imageCompositor.UIRendererList.RemoveAll((UIRenderer rhs) => null == rhs);

            // 로딩된 이미지를 표시할 UIRenderer들 한꺼번에 로드한다.
            foreach (UIRenderer uiRenderer in imageCompositor.UIRendererList)
            {
                // Only renderers still pointing at this compositor are refreshed; a renderer
                // switched to another image in the meantime is skipped.
                if (uiRenderer.CurrentImageCompositor == imageCompositor)
                {
                    uiRenderer.ChangeImageCompositor(imageCompositor);
                    uiRenderer.GetComponent<UIElement>().RequestClip();
                }
            }

            // 표시 완료된 UIRenderer 리스트 초기화.
            imageCompositor.UIRendererList.Clear();
        }
    }
}

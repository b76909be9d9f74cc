/*
 * Keeps one static list of iTween instances, shared by every manager component, and drives them
 * from Unity's update loop. AddTween builds and starts a tween unless the same target already has
 * one with the same name, while Remove, Pause and Resume act on all tweens of a given GameObject.
 * Update advances each running tween until its percentage reaches 1, or 0 when reversed, and then
 * calls TweenComplete. LateUpdate applies look updates for move, shake and punch tweens.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.iTween
{
    public class iTweenManager : MonoBehaviour
    {
        private static List<iTween> m_tweens = new List<iTween>();

        /// <summary>
        /// Duplicates are matched on target and name together; a match only logs and returns,
        /// leaving the existing tween untouched. A new tween is initialized, given its targets and
        /// started before it is added.
        /// </summary>
        public static void AddTween(iTweenData data)
        {
            iTween newData = new iTween();

            foreach (iTween iter in m_tweens)
            {
                if (iter.data.target == data.target && iter.data.name == data.name)
                {
                    Debug.Log("해당 오브젝트에 동일한 조건이 이미 존재합니다! 트윈 생성 실패!");
                    return;
                }
            }

            newData.data = data;
            newData.lastRealTime = Time.realtimeSinceStartup;
            newData.Initialize();
            newData.GenerateTargets();
            newData.TweenStart();
            Debug.Log(newData.data.target + "에 " + newData._name + " 추가");
            m_tweens.Add(newData);
        }

        /// <summary>
        /// Walks backward so RemoveAt does not shift entries still to be checked; every tween on
        /// the object is dropped.
        /// </summary>
        public static void RemoveTween(GameObject obj)
        {
            for (int i = m_tweens.Count - 1; i >= 0; i--)
            {
                iTween iter = m_tweens[i];
                if (iter.data.target == obj)
                {
                    Debug.Log(iter.data.target + "의 " + iter._name + " 트윈 삭제");
                    m_tweens.RemoveAt(i);
                }
            }

        }
        public static void PauseTween(GameObject obj)
        {
            foreach (iTween iter in m_tweens)
            {
                if (iter.data.target == obj)
                {
                    iter.isRunning = false;
                }
            }
        }
        public static void ResumeTween(GameObject obj)
        {
            foreach (iTween iter in m_tweens)
            {
                if (iter.data.target == obj)
                {
                    iter.isRunning = true;
                }
            }
        }

        /// <summary>
        /// Runs once when the component starts; a running tween with a positive delay makes the
        /// loop wait on the TweenDelay coroutine before TweenStart is called for it.
        /// </summary>
        System.Collections.IEnumerator Start()
        {
            for (int i = m_tweens.Count - 1; i >= 0; i--)
            {
                if (m_tweens[i].isRunning)
                {
                    if (m_tweens[i].delay > 0)
                        yield return StartCoroutine("TweenDelay");

                    m_tweens[i].TweenStart();
                }
            }
        }

        void Update()
        {
            if (m_tweens.Count == 0)
                return;

            // Going backward means an entry removed at the current index leaves the lower, still
            // unvisited indices in place.
            for (int i = m_tweens.Count - 1; i >= 0; i--)
            {
                if (m_tweens[i].isRunning)
                {
                    if (m_tweens[i].reverse == false)
                    {
                        if (m_tweens[i].percentage < 1)
                            m_tweens[i].TweenUpdate();
                        else
                            m_tweens[i].TweenComplete();
                    }
                    else
                    {
                        if (m_tweens[i].percentage > 0)
                            m_tweens[i].TweenUpdate();
                        else
                            m_tweens[i].TweenComplete();
                    }
                }
            }
        }

        void LateUpdate()
        {
            for (int i = m_tweens.Count - 1; i >= 0; i--)
            {
                // Only running tweens with a non-zero look target get this update.
                if (Vector3.zero != m_tweens[i].data.lookvector3target && m_tweens[i].isRunning)
                {
                    string type = m_tweens[i].data.type;
                    if ("move" == type || "shake" == type || "punch" == type)
                    {
                        iTweenUpdateFunction.LookUpdate(m_tweens[i].data.target, m_tweens[i].data);
                    }
                }
            }
        }
    }//Class End
}//Namespace End

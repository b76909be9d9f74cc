/*
 * Keeps a bounded in-memory list of log lines and draws them with immediate-mode GUI behind a View
 * Log toggle, inside a scroll view whose position persists between frames.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenLogger : MonoBehaviour
{
    public int                      m_logLineCount      = 200;
   
    List<string>                    m_messageList       = new List<string>();
    private bool                    m_isViewLog;
    Vector2                         m_scrollPos         = Vector2.zero;

    /// <summary>
    /// Once the list holds m_logLineCount lines, the oldest is dropped first, so with 200 the 201st
    /// message evicts the first. Messages that are not strings are stored as null.
    /// </summary>
    public void LogMessage(object message)
    {
        if (m_messageList.Count >= m_logLineCount)
            m_messageList.RemoveAt(0);

        m_messageList.Add(message as string);
    }
	
    /// <summary>
    /// GUI를 그리는 타이밍은 Awake이어도 상관 없다.
    /// 실제 그리는 타이밍은 Update를 거쳐 그림을 그리기 때문이다.
    /// </summary>
    public void OnGUI()
    {
        GUILayout.BeginVertical();
        
        m_isViewLog = GUILayout.Toggle(m_isViewLog, "View Log");
        
        if (m_isViewLog)
        {
            m_scrollPos = GUILayout.BeginScrollView(m_scrollPos);

            foreach (string message in m_messageList)
                GUILayout.Label(message);

            GUILayout.EndScrollView();
        }
        
        GUILayout.EndVertical();
    }

    public void Awake() {
        
    }
}

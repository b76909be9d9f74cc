/*
 * Plays the story as a slideshow of StoryTable pages, each shown for its table time between a
 * fade-in and a fade-out. The pages are driven by a coroutine registered with the
 * CoroutineManager. After the last page, the screen closes, the back button is re-enabled and the
 * viewed flag is saved locally. In the Title state skipping is ignored, and after the pages the
 * coroutine waits for OnCompleteLoad before running the action set through CompleteAction. In
 * other states, Update applies a skip by resuming the suspended coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Shared;
using Shared.Data;
using Shared.Helper;
using SharedEngine.Tables;
using SharedEngine.UI;
using SharedEngine.Command;
using SharedEngine.States;
using SharedEngine.Game;
using SharedEngine.Timer;

public class UIStory : StateEventScript
{
    UIRoot m_uiRoot;
    DataBinder m_dataBinder;
    ImageBox m_imageBox;
    Button m_skipButton;
    /// <summary>
    /// Number of the page shown last; pages are numbered from 1, so 0 means none shown yet and
    /// PageCount means the story is finished.
    /// </summary>
    int m_index = 0;
    DataSource<ImageCompositor> m_storyImage = new DataSource<ImageCompositor>(null);
    DataSource<string> m_storyText = new DataSource<string>(string.Empty);
    float m_durationlTime = 0.0f;
    bool m_isSkip = false;
    CoroutineCommand m_command;
    Action m_completeAction;
    bool m_isCompleteLoad = false;

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_imageBox = m_uiRoot.FindChild<ImageBox>("StoryImage");
        m_skipButton = m_uiRoot.FindChild<Button>("NextButton");
    }

    public override void OnEnableUI()
    {
        m_uiRoot.DataBinder = DataBinder;

        // The back button stays disabled for the whole story and is re-enabled only when the
        // coroutine reaches the end.
        GlobalData.IsAbleBackButton = false;

        m_skipButton.ButtonCallback = SkipStory;

        if ("Title" == GameStateManager.Instance.CurrentState.name)
        {
            m_command = SingleTon<CoroutineManager>.Instance.Register(ViewingFirst(), TimerType.Unity);
        }
        else
        {
            m_command = SingleTon<CoroutineManager>.Instance.Register(Viewing(), TimerType.Unity);
        }
    }

    public override void OnDisableUI()
    {
        // Resets the page and its time so the next opening starts from page 1 again.
        m_index = 0;
        m_durationlTime = 0.0f;
    }

    public override void OnFocus()
    {
    }

    public override void OnLostFocus()
    {
    }

    DataBinder DataBinder
    {
        get
        {
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator<ImageCompositor>("StoryImage", m_storyImage.Delegator);
                m_dataBinder.SetDelegator<string>("StoryTextString", m_storyText.Delegator);
            }
            return m_dataBinder;
        }
    }

    void SkipStory(UIElement button, DataBinder dataBinder)
    {
        if ("Title" == GameStateManager.Instance.CurrentState.name)
        {
            return;
        }

        m_isSkip = true;
    }

    void ViewChange(int index)
    {
        // Loads page index from the story table: its time becomes the next wait, and its image and
        // text go to the bound sources.
        StoryProperty property = StoryTable.GetProperty(index);

        string text = string.Empty;
        StringTable.GetProperty(property.textID, ref text);

        m_durationlTime = property.time;
        m_storyImage.Data = AssetManager.ImageCompositor.Retrieve(property.storyImage);
        m_storyText.Data = text;
    }

    /// <summary>
    /// Same page loop as Viewing, followed by polling every 0.1 s until OnCompleteLoad(true) has
    /// been seen; the completion action then runs once and is cleared. With PageCount 3, pages 1, 2
    /// and 3 are shown, each followed by a 0.5 s fade-out wait.
    /// </summary>
    IEnumerator<CoroutinePhase> ViewingFirst()
    {
        while (true)
        {
            if (m_index == StoryTable.PageCount)
            {
                UIManager.Instance.Close(m_uiRoot.name);
                GlobalData.IsAbleBackButton = true;

                LocalSaveData.Instance.isViewStory = true;
                LocalSaveData.Save();

                break;
            }

            ViewChange(++m_index);
            m_imageBox.SetTransition("FadeIn");

            yield return Suspend.Do(m_durationlTime);
            m_imageBox.SetTransition("FadeOut");
            yield return Suspend.Do(0.5f);
        }

        do
        {
            yield return Suspend.Do(0.1f);
        }
        while(false == m_isCompleteLoad);

        if(null != m_completeAction)
        {
            m_completeAction();
            m_completeAction = null;
        }
    }

    public void OnCompleteLoad(bool isResult)
    {
        // A false result is ignored, so ViewingFirst keeps polling.
        if(false == isResult)
        {
            return;
        }

        m_isCompleteLoad = true;
    }

    IEnumerator<CoroutinePhase> Viewing()
    {
        while (true)
        {
            if (m_index == StoryTable.PageCount)
            {
                UIManager.Instance.Close(m_uiRoot.name);
                GlobalData.IsAbleBackButton = true;

                LocalSaveData.Instance.isViewStory = true;
                LocalSaveData.Save();

                break;
            }

            ViewChange(++m_index);
            m_imageBox.SetTransition("FadeIn");

            yield return Suspend.Do(m_durationlTime);
            m_imageBox.SetTransition("FadeOut");
            yield return Suspend.Do(0.5f);
        }
    }
    
    public void Update()
    {
        // Resume is issued only while the coroutine is suspended in one of its waits, so a skip
        // pressed at another moment stays pending until the next wait.
        if (CoroutineState.Suspend == m_command.CoroutineState)
        {
            // 스킵
            if (true == m_isSkip)
            {
                m_command.Resume();
                m_isSkip = false;
            }
        }
    }

    public Action CompleteAction
    {
        set { m_completeAction = value; }
    }
}

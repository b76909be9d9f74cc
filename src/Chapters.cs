using System.Collections.Generic;
using Shared.Data;
using Shared.Helper;
 
/// <summary>
/// 챕터 정보를 보관한다.
/// </summary>
class Chapters : SingleTon<Chapters>
{
    /// <summary>
    /// Every chapter, including those kept out of the UI list.
    /// </summary>
    private List<Chapter> m_chapters = new List<Chapter>();
    private DataBinderList m_chapterDataBinders = new DataBinderList("Chapters");

    private Chapters() { }

    public DataBinder DataBinder { get { return m_chapterDataBinders.SelfDataBinder; } }

    /// <summary>
    /// 데이터를 모두 정리한다.
    /// </summary>
    public void Clear()
    {
        m_chapters.Clear();
        m_chapterDataBinders.Clear(false);
    }

    /// <summary>
    /// 스테이지를 추가한다.
    /// </summary>
    /// <param name="stageProperty">추가할 스테이지 정보</param>
    public void AddStage(StageProperty stageProperty)
    {
        // Chapters are created on demand the first time one of their stages is added.
        Chapter chapter = m_chapters.Find((rhs) => { return rhs.ID == stageProperty.chapterID; });

        if (null == chapter)
        {
            chapter = new Chapter(stageProperty.chapterID);
            m_chapters.Add(chapter);

            // Chapters with ID 100 or above are stored and can be found, but are not shown in the
            // chapter list.
            if (100 > stageProperty.chapterID )
            {
                m_chapterDataBinders.AddData(chapter.DataBinder, false);
            }
        }

        chapter.AddStage(stageProperty);
    }

    /// <summary>
    /// 스테이지 클리어를 설정한다.
    /// </summary>
    /// <param name="stageID">클리어한 스테이지 ID 값</param>
    public void ClearStage(int stageID)
    {
        // FindStage returns null for an unknown ID, so an unknown ID throws here.
        Stage stage = FindStage(stageID);
        stage.Clear();
    }

    /// <summary>
    /// 스테이지 클리어 여부 얻기
    /// </summary>
    /// <returns>클리어 한 적이 있거나, 잠금이 해제되어 있다면 true, 그렇지 않으면 false</returns>
    public bool IsClear(int stageID)
    {
        Stage stage = FindStage(stageID);
        return stage.IsClear;
    }

    /// <summary>
    /// 잠금 해제 정보를 업데이트 한다.
    /// </summary>
    public void UpdateUnlock()
    {
        List<Stage> stages = new List<Stage>();

        foreach (Chapter chapter in m_chapters)
        {
            chapter.GetAllStage(ref stages);
        }

        for (int index = 0; index < stages.Count; ++index)
        {
            Stage stage = stages[index];

            if (0 == stage.Property.unlock)
            {
                stage.Open();
            }
            else
            {
                // The prerequisite ID must exist among the stages; otherwise the lookup yields
                // null and the next line throws.
                Stage unlockStage = stages.Find((rhs) => { return rhs.ID == stage.Property.unlock; });

                if (unlockStage.IsClear)
                {
                    stage.Open();
                }
                else
                {
                    stage.Close();
                }
            }
        }

        foreach (Chapter chapter in m_chapters)
        {
            chapter.UpdateChapterInfo();
        }
    }

    /// <summary>
    /// 스테이지를 찾는다.
    /// </summary>
    /// <param name="stageID">찾을 스테이지ID</param>
    /// <returns>찾은 스테이지. 내부에서 ID에 의해서 스테이지를 업데이트 할 수 있다.</returns>
    Stage FindStage(int stageID)
    {
        foreach (Chapter chapter in m_chapters)
        {
            Stage stage =  chapter.FindStage(stageID);
            if (null != stage)
            {
                return stage;
            }
        }

        Shared.UnityDebug.Log.Error(false, "(Chapters.FindStage) ID {0}에 해당하는 스테이지를 찾지 못했어..", stageID);

        return null;
    }

    /// <summary>
    /// 챕터를 찾는다.
    /// </summary>
    /// <param name="chapterID">찾을 챕터ID</param>
    /// <returns>찾은 챕터. 내부에서 ID에 의해서 챕터를 업데이트 할 수 있다.</returns>
    public Chapter FindChapter(int chapterID)
    {
        Chapter chapter = m_chapters.Find((rhs) => { return rhs.ID == chapterID; });
        Shared.UnityDebug.Log.Error(null != chapter, string.Format("해당 Chapter가 존재하지 않습니다. ID : {0}", chapterID));

        return chapter;
    }

    public bool IsChapterClear(int chapterID)
    {
        Chapter chapter = m_chapters.Find((rhs) => { return rhs.ID == chapterID; });

        if (null == chapter)
            return false;
        return chapter.IsAllClear();
    }

    /// <summary>
    /// Both ratios at 0 turn the chapter's event state off; any nonzero ratio turns it on. Unknown
    /// chapters are ignored.
    /// </summary>
    public void SetTimeEvent(int chapterID, int goldRatio, int expRatio)
    {
        Chapter chapter = m_chapters.Find((rhs) => { return rhs.ID == chapterID; });
        if ( chapter == null )
            return;

        chapter.GoldRatio = goldRatio;
        chapter.ExpRatio = expRatio;

        if (goldRatio == 0 && expRatio == 0) {
            chapter.SetEvent(false);
        }
        else {
            chapter.SetEvent(true);
        }
    }
}

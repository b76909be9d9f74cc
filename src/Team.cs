using System.Collections.Generic;

using UnityEngine;

using SharedEngine;
using SharedEngine.Cameras;
using SharedEngine.Game;
using SharedEngine.UI;

using Shared.UnityDebug;

/// <summary>
/// One side of a battle, built from the character and cardmon slots of one deck.
/// The first filled character slot is the leader. With one start position the other characters
/// wait off the field and come in when the leader falls (SwapAuto); with several start positions
/// every character fights at once, each at its own position. A friend's character, if given,
/// follows the leader. Cardmons follow the leader at the position of their deck slot.
/// </summary>
internal class Team
{
    private const int MaxWaitCharacterUI = 2;

    private UIRoot m_hud;
    private MRCameraScroll m_cameraScroll;
    private bool m_isPlayerTeam;

    private Character m_leader;
    private List<Character> m_characters = new List<Character>();
    private List<Cardmon> m_cardmons = new List<Cardmon>();

    // Characters kept off the field until they replace the leader, in deck order.
    private List<Character> m_waitCharacters = new List<Character>();
    // Characters that follow the leader (a friend's character).
    private List<Character> m_friends = new List<Character>();
    // Index into the leader's cardmon positions for each cardmon, parallel to m_cardmons.
    private List<int> m_cardmonPosIndices = new List<int>();

    private StatisticsGroup m_statisticsGroup = new StatisticsGroup();

    /// <summary>
    /// hud receives the team's statistics, waiting characters and cardmon status; cameraScroll
    /// (may be null) follows the leader. Every created unit is given characterTag or cardmonTag,
    /// which decides friend and enemy through RelationMatrix. isPlayerTeam makes a new leader
    /// follow the player's auto-play setting; another team's new leader always runs its AI.
    /// </summary>
    public Team(UIRoot hud, DeckSlot[] characterSlots, DeckSlot[] cardmonSlots, FriendData friendData, MRCameraScroll cameraScroll, string characterTag, string cardmonTag, bool isPlayerTeam, Transform[] startPositions)
    {
        m_hud = hud;
        m_cameraScroll = cameraScroll;
        m_isPlayerTeam = isPlayerTeam;

        Log.Error(null != startPositions && 0 < startPositions.Length, "Team에 시작 위치가 없습니다..!");

        bool isAllOnField = 1 < startPositions.Length;

        // 캐릭터
        int positionIndex = 0;
        foreach (DeckSlot slot in characterSlots)
        {
            if (slot.IsEmpty)
                continue;

            Transform startPos = startPositions[Mathf.Min(positionIndex, startPositions.Length - 1)];
            ++positionIndex;

            Character character = MRUtil.CreateCharacter(slot.ActorData as CharacterData, startPos.position, startPos.rotation);
            SetTag(character, characterTag);
            character.StatisticsGroup = m_statisticsGroup;
            m_characters.Add(character);

            if (null == m_leader)
            {
                m_leader = character;
            }
            else if (false == isAllOnField)
            {
                m_waitCharacters.Add(character);
                LeaveField(character);
            }
        }

        Log.Error(null != m_leader, "Team을 만들 캐릭터가 덱에 없습니다..!");

        // 친구 캐릭터
        if (null != friendData && null != friendData.CharacterData)
        {
            Transform friendPos = m_leader.FriendPositions[0].transform;
            Character friend = MRUtil.CreateCharacter(friendData.CharacterData, friendPos.position, m_leader.transform.rotation);
            SetTag(friend, characterTag);
            friend.StatisticsGroup = m_statisticsGroup;
            m_characters.Add(friend);
            m_friends.Add(friend);
        }

        if (0 < m_friends.Count)
        {
            m_leader.MakeFriend(m_friends.ToArray());
        }

        // 카드몬
        foreach (DeckSlot slot in cardmonSlots)
        {
            if (slot.IsEmpty)
                continue;

            int posIndex = slot.Index % m_leader.CardonPositions.Length;
            Transform cardmonPos = m_leader.CardonPositions[posIndex].transform;

            Cardmon cardmon = MRUtil.CreateCardmon(slot.ActorData as CardmonData, cardmonPos.position, m_leader.transform.rotation);
            SetTag(cardmon, cardmonTag);
            cardmon.StatisticsGroup = m_statisticsGroup;
            cardmon.Owner = m_leader;
            cardmon.IdleTransform = cardmonPos;

            m_cardmons.Add(cardmon);
            m_cardmonPosIndices.Add(posIndex);
        }

        AttachCamera(m_leader);
        ConnectHUDCardmon();
        ConnectHUDWaitCharacter();
        ChangeStatistics(isPlayerTeam ? LocalSaveData.Instance.statisticsType : StatisticsType.Damage);
    }

    public Character Leader
    {
        get { return m_leader; }
    }

    /// <summary>
    /// Every character of the team: the leader, those fighting or waiting, and a friend's character.
    /// </summary>
    public List<Character> Characters
    {
        get { return m_characters; }
    }

    public List<Cardmon> Cardmons
    {
        get { return m_cardmons; }
    }

    /// <summary>
    /// Waiting characters travel with the leader, so whoever comes in appears where the leader
    /// stands.
    /// </summary>
    public void Update()
    {
        if (null == m_leader)
            return;

        Vector3 leaderPos = m_leader.transform.position;
        foreach (Character character in m_waitCharacters)
        {
            character.transform.position = leaderPos;
        }
    }

    /// <summary>
    /// Gives the buff to every character, waiting ones included, and every cardmon.
    /// </summary>
    public void AddBuff(string buffName)
    {
        m_characters.ForEach(rhs => rhs.BuffManager.AddBuff(null, buffName));
        m_cardmons.ForEach(rhs => rhs.BuffManager.AddBuff(null, buffName));
    }

    /// <summary>
    /// Stops every living unit of the team (AI off, action reset, no target) when a battle ends.
    /// </summary>
    public void ResetTeam()
    {
        m_characters.ForEach(rhs => MRUtil.ResetCharacterState(rhs));
        m_cardmons.ForEach(rhs => MRUtil.ResetCharacterState(rhs));
    }

    /// <summary>
    /// Brings in the first living waiting character as the new leader. NotExist when no character
    /// is waiting, Dead when every waiting character has fallen.
    /// </summary>
    public ChangeResult SwapAuto()
    {
        if (0 == m_waitCharacters.Count)
            return ChangeResult.NotExist;

        Character next = m_waitCharacters.Find(rhs => false == rhs.IsDead);
        if (null == next)
            return ChangeResult.Dead;

        ChangeLeader(next);

        return ChangeResult.Success;
    }

    /// <summary>
    /// Makes the given character (waiting, following or fighting) the leader.
    /// </summary>
    public void UpdateGuildDefenseLeader(Character character)
    {
        Log.Error(m_characters.Contains(character), "Team에 없는 캐릭터를 Leader로 설정하려고 합니다..!");

        ChangeLeader(character);
    }

    /// <summary>
    /// Shows the living waiting characters in the HUD's "WaitCharacter01", "WaitCharacter02"...;
    /// the rest of those elements are cleared.
    /// </summary>
    public void ConnectHUDWaitCharacter()
    {
        if (null == m_hud)
            return;

        List<Character> waitCharacters = m_waitCharacters.FindAll(rhs => false == rhs.IsDead);

        for (int i = 0; i < MaxWaitCharacterUI; ++i)
        {
            UIElement waitCharacterUI = m_hud.FindChild(string.Format("WaitCharacter{0:00}", i + 1));
            if (null == waitCharacterUI)
                continue;

            waitCharacterUI.DataBinder = (i < waitCharacters.Count) ? waitCharacters[i].DataBinder : null;
        }
    }

    /// <summary>
    /// Shows the team's totals of the given type in the HUD's "StatisticsFrame".
    /// </summary>
    public void ChangeStatistics(StatisticsType statisticsType)
    {
        if (null == m_hud)
            return;

        UIElement statisticsFrame = m_hud.FindChild("StatisticsFrame");
        if (null == statisticsFrame)
            return;

        statisticsFrame.DataBinder = m_statisticsGroup.GetDataBinderList(statisticsType).SelfDataBinder;
    }

    private void ChangeLeader(Character next)
    {
        Character prev = m_leader;

        if (m_waitCharacters.Remove(next))
        {
            Transform from = (null != prev) ? prev.transform : next.transform;
            EnterField(next, from.position, from.rotation);
        }

        m_friends.Remove(next);

        m_leader = next;
        next.Owner = null;
        next.IdleTransform = null;
        next.TargetCharacter = null;
        // A follower had the friend AI; the leader goes back to its own, which starts it running.
        next.ActionStateManager.SetAIStateManager(next.Property.ai);

        // The player's leader runs its AI only in auto play; another team's leader always does.
        if (false == m_isPlayerTeam || LocalSaveData.Instance.isAutoPlay)
        {
            next.AIStateManager.ResetState();
        }
        else
        {
            next.AIStateManager.enabled = false;
        }

        List<Character> friends = m_friends.FindAll(rhs => false == rhs.IsDead);
        if (0 < friends.Count)
        {
            next.MakeFriend(friends.ToArray());
        }

        for (int i = 0; i < m_cardmons.Count; ++i)
        {
            m_cardmons[i].Owner = next;
            m_cardmons[i].IdleTransform = next.CardonPositions[m_cardmonPosIndices[i]].transform;
        }

        AttachCamera(next);
        ConnectHUDWaitCharacter();
    }

    private void AttachCamera(Character character)
    {
        if (null == m_cameraScroll || null == character)
            return;

        Transform head = Util.FindBone(character.transform, "Bip001 Head");
        m_cameraScroll.Target = (null != head) ? head : character.transform;
        m_cameraScroll.TargetOwner = character.gameObject;
    }

    /// <summary>
    /// Hands each cardmon its status panel "CardmonStatus01" to "CardmonStatus06", by the
    /// position of its deck slot.
    /// </summary>
    private void ConnectHUDCardmon()
    {
        if (null == m_hud)
            return;

        for (int i = 0; i < m_cardmons.Count; ++i)
        {
            UIElement statusUI = m_hud.FindChild(string.Format("CardmonStatus{0:00}", m_cardmonPosIndices[i] + 1));
            if (null != statusUI)
            {
                m_cardmons[i].SetStatusUI(statusUI);
            }
        }
    }

    /// <summary>
    /// The sector files objects under the tag they had when they entered, so the unit leaves and
    /// enters again with its new tag.
    /// </summary>
    private static void SetTag(MRCharacter character, string tag)
    {
        Sector sector = World.Instance.GetFirstSector();

        sector.Leave(character.gameObject);
        character.tag = tag;
        sector.Enter(character.gameObject);
    }

    private static void LeaveField(Character character)
    {
        World.Instance.GetFirstSector().Leave(character.gameObject);
        character.SetActiveCircle(false);
        character.gameObject.SetActive(false);
    }

    private static void EnterField(Character character, Vector3 position, Quaternion rotation)
    {
        character.gameObject.SetActive(true);

        // NavMeshAgent 가 기록한 이전 Position이 새로운 Position과 충돌이 나면 Warp이 실패하므로 끄고 옮긴다.
        character.NavMeshAgent.enabled = false;
        character.transform.position = position;
        character.transform.rotation = rotation;
        character.NavMeshAgent.enabled = true;

        character.SetActiveCircle(true);
        World.Instance.GetFirstSector().Enter(character.gameObject);
    }
}

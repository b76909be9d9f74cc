/*
 * Shows the colosseum match-up. On enable it binds the first character slot of the player's deck
 * and of the enemy deck to their frames, fills both nicknames and scores, and makes those two
 * actors visible. On disable it resets all render actors and empties the list, so the next enable
 * adds just the two new actors.
 */
using Shared.Data;
using Shared.Helper;
using SharedEngine.States;
using SharedEngine.UI;
using SharedEngine.Tables;
using System.Collections.Generic;
using UnityEngine;

public class UIColosseumStart : StateEventScript 
{
  private UIRoot m_uiRoot;
  private Canvas m_myCharacterCanvas;
  private DynamicTextBox m_myPointTextBox;
  private UnityTextBox m_myNicknameTextbox;

  private Canvas m_enemyCharacterCanvas;
  private DynamicTextBox m_enemyPointTextBox;
  private UnityTextBox m_enemyNicknameTextbox;

  private List<ActorData> m_actorDatas = new List<ActorData>();

  public void Awake()
  {
    m_uiRoot = gameObject.GetComponent<UIRoot>();
    m_enemyCharacterCanvas = m_uiRoot.FindChild<Canvas>("EnemyCharacterFrame");
    m_enemyPointTextBox = m_uiRoot.FindChild<DynamicTextBox>("EnemyPoint");
    m_enemyNicknameTextbox = m_uiRoot.FindChild<UnityTextBox>("EnemyNickname");
    m_myCharacterCanvas = m_uiRoot.FindChild<Canvas>("UserCharacterFrame");
    m_myPointTextBox = m_uiRoot.FindChild<DynamicTextBox>("MyPoint");
    m_myNicknameTextbox = m_uiRoot.FindChild<UnityTextBox>("MyNickname");
  }

  public override void OnEnableUI()
  {
    // Slot 0 of both decks is read without an empty check, so each deck must hold an actor there
    // when this frame opens.
    DeckSlot enemyDeckSlot = SingleTon<ColosseumData>.Instance.EnemyDeck.CharacterSlots[0];
    DeckSlot myDeckSlot = SingleTon<UserData>.Instance.Deck.CharacterSlots[0];

    m_myCharacterCanvas.DataBinder = myDeckSlot.ActorData.DataBinder;
    m_enemyCharacterCanvas.DataBinder = enemyDeckSlot.ActorData.DataBinder;

    m_actorDatas.Add(myDeckSlot.ActorData);
    m_actorDatas.Add(enemyDeckSlot.ActorData);

    m_enemyPointTextBox.Text = SingleTon<ColosseumData>.Instance.EnemyScore.ToString();
    m_enemyNicknameTextbox.Text = SingleTon<ColosseumData>.Instance.EnemyNickname;
    m_myPointTextBox.Text = SingleTon<ColosseumData>.Instance.Score.ToString();
    m_myNicknameTextbox.Text = SingleTon<UserData>.Instance.Nickname;

    // The array holds the player's actor first and the enemy's second.
    SingleTon<RenderActorManager>.Instance.SetVisible(m_actorDatas.ToArray()); 
  }

  public override void OnDisableUI()
  {
    SingleTon<RenderActorManager>.Instance.ResetAllRenderActor();
    m_actorDatas.Clear();
  }

  public override void OnFocus()
  {
  }

  public override void OnLostFocus()
  {
  }

  public void CloseSelf()
  {
    UIManager.Instance.CloseLastLayer();
  }
}

/*
 * Screen for transforming a cardmon. On enable it reads the selected cardmon and registers its
 * transform prices as strings for message 518. RequestTransform checks the transform flag and both
 * currencies, then sends the transform packet. On the server's reply it closes itself, opens the
 * animation frame and starts the Result coroutine. Result waits, shows a white frame, then opens a
 * result frame with the stat changes and the first skill's icon before and after.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.UI;
using SharedEngine.States;
using SharedEngine.Command;
using Shared.Helper;
using Shared.Data;

public class UICardmonTransform : StateEventScript
{
    TextBox m_messageTextBox = null;
    CardmonData m_cardmonData = null;
    CoroutineCommand m_resultCommand = null;

    public void Awake()
    {
        UIRoot uiRoot = GetComponent<UIRoot>();
        m_messageTextBox = uiRoot.FindChild<TextBox>("Message");
    }

    public override void OnEnableUI()
    {
        // The selected actor must be a CardmonData here; otherwise the cast gives null and reading
        // Property throws.
        m_cardmonData = GlobalData.SelectedActorData as CardmonData;
        CardmonProperty property = m_cardmonData.Property;
        // Both prices are registered before text 518 is set.
        StringMap.RegisterString("transformcubicprice", property.transformCubicPrice.ToString());
        StringMap.RegisterString("transformgoldprice", property.transformGoldPrice.ToString());

        m_messageTextBox.SetTextID(518);
    }

    public override void OnDisableUI()
    {
        m_messageTextBox.SetTextID(0);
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


    public void RequestTransform()
    {
        // 이미 사전변신인 교감수를 변신시에 선택할 시
        if (!m_cardmonData.IsExecuteTransform)
        {
            // Closes without sending anything or charging any price.
            CloseSelf();
            return;
        }

        CardmonProperty property = m_cardmonData.Property;
        // Either failed check returns silently and leaves the screen open.
        if (!MRUtil.IsEnoughItem(MR.BuyType.Gold, property.transformGoldPrice))
        {
            return;
        }

        if (!MRUtil.IsEnoughItem(MR.BuyType.Cubic, property.transformCubicPrice))
        {
            return;
        }

        PKT_MR_CS_TRANSFORM sendPacket = new PKT_MR_CS_TRANSFORM();
        // Gold wins whenever its price is above 0: gold 500 and cubic 10 send Gold 500, while gold
        // 0 and cubic 10 send Cubic 10.
        sendPacket.buyType = property.transformGoldPrice > 0 ? MR.BuyType.Gold : MR.BuyType.Cubic;
        sendPacket.buyPrice = property.transformGoldPrice > 0 ? property.transformGoldPrice : property.transformCubicPrice;
        sendPacket.itemID = (short)m_cardmonData.ItemID;
        sendPacket.itemUID = m_cardmonData.UID;

        MRNetwork.GameServer.Enqueue(sendPacket, () =>
        {
            CloseSelf();

            GlobalData.AniUIType = AnimationUIType.Composition;
            UIManager.Instance.Open("AnimationFrame", null, true);

            // The handle stays set until Result finishes.
            m_resultCommand = CoroutineManager.Instance.Register(Result(), SharedEngine.Timer.TimerType.Unity, true);
        });
    }

    IEnumerator<CoroutinePhase> Result()
    {
        // The white frame opens at about 2.5 s and the result at about 2.7 s.
        yield return Suspend.Do(2.5f);
        UIManager.Instance.Open("WhiteFrame", null, false);
        yield return Suspend.Do(0.2f);
        OpenResult();

        m_resultCommand = null;
        GlobalData.IsAbleBackButton = true;
    }

    void OpenResult()
    {
        SoundPlayer.Instance.Play("sfx_success");

        // Stats and the first skill icon are read before IsTransformed flips, so the deltas
        // capture the change: Atk 100 before and 130 after shows 30. SkillDatas needs at least one
        // entry.
        int prevAtk = m_cardmonData.Atk;
        int prevDef = m_cardmonData.Def;
        int prevMaxHP = m_cardmonData.MaxHP;
        ImageCompositor prevIcon = m_cardmonData.SkillDatas[0].Icon;

        m_cardmonData.IsTransformed = true;
        m_cardmonData.RenderedActor = null;
        RenderActorManager.Instance.SetVisibleAdditional(m_cardmonData);

        int deltaAtk = m_cardmonData.Atk - prevAtk;
        int deltaDef = m_cardmonData.Def - prevDef;
        int deltaMaxHP = m_cardmonData.MaxHP - prevMaxHP;
        ImageCompositor newIcon = m_cardmonData.SkillDatas[0].Icon;


        UIRoot uiRoot = UIManager.Instance.Open("TransformResultFrame", null, true);
        Canvas m_characterFrame = uiRoot.FindChild<Canvas>("CharacterFrame");
        ImageBox m_prevSkillImage = uiRoot.FindChild<ImageBox>("OriginSkillIcon");
        ImageBox m_postSkillImage = uiRoot.FindChild<ImageBox>("NewSkillIcon");
        DynamicTextBox m_descriptionAtk = uiRoot.FindChild<DynamicTextBox>("DeltaAtk");
        DynamicTextBox m_descriptionDef = uiRoot.FindChild<DynamicTextBox>("DeltaDef");
        DynamicTextBox m_descriptionHP = uiRoot.FindChild<DynamicTextBox>("DeltaHP");
        Button closeButton = uiRoot.FindChild<Button>("CloseButton");

        // Info 설정
        m_characterFrame.DataBinder = m_cardmonData.DataBinder;
        m_prevSkillImage.ChangeImage(prevIcon);
        m_postSkillImage.ChangeImage(newIcon);
        m_descriptionAtk.Text = deltaAtk.ToString();
        m_descriptionDef.Text = deltaDef.ToString();
        m_descriptionHP.Text = deltaMaxHP.ToString();
        // Closes the top layer, which is this result frame.
        closeButton.ButtonCallback = UIManager.Instance.CloseLastLayer;
    }
}

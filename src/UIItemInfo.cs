/*
 * Shows details for GlobalData.SelectedActorData. It binds skill buttons, gem slots, the passive
 * skill and a reinforce label. A shared description frame switches between skill and gem details
 * through button callbacks. Each action first checks the actor's state, such as its deck slot,
 * part-time registration, level, grade or reinforce level. On the first failed check it shows a
 * UI-string message box; otherwise it opens another frame or queues a packet. Conversion chains a
 * list request, a price confirmation and a conversion packet, then an animation and the Result
 * coroutine.
 */
using System;
using System.Collections.Generic;
using SharedEngine.States;
using SharedEngine.UI;
using SharedEngine.Tables;
using SharedEngine.Command;
using Shared;
using Data = Shared.Data;

public sealed class UIItemInfo : StateEventScript
{
	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot>();
		m_descFrame = m_uiRoot.FindChild<Canvas>("ItemDescFrame");
		m_descIconImageBox = m_descFrame.FindChild<ImageBox>("Icon");

		m_reinforceTextImage = m_uiRoot.FindChild<ImageBox>("ReinforceTextImage");
		m_passiveSkillFrame = m_uiRoot.FindChild<Canvas>("PassiveSkillFrame");
		m_gemFrame = m_uiRoot.FindChild<Canvas>("GemFrame");

		m_gemFrame.FindChildren("GemSlot0", ref m_gemButton);
		// OnEnableUI and OnFocus index these buttons 0–3, so at least four skill buttons must be
		// found here.
		m_uiRoot.FindChildren("Skill0", ref m_skillButtons);
		m_skillButtons.ForEach(rhs => rhs.ButtonCallback = SetDescSkill);
		m_gemButton.ForEach(rhs => rhs.ButtonCallback = SetDescGem);
		m_gemEnchantedListBox = m_uiRoot.FindChild<ListBox>("EnchantedList");
	}

	public override void OnEnableUI()
	{
		var actorData = GlobalData.SelectedActorData;
		var dataBinder = actorData.DataBinder;
		m_gemFrame.DataBinder = actorData.Gem.DataBinder;
		m_uiRoot.DataBinder = actorData.DataBinder;
		m_descIconImageBox.DataBinder = m_descIcon.SelfDataBinder;
		// The enchanted list stays empty until a gem is selected.
		m_gemEnchantedListBox.DataBinder = null;

		// There are always four buttons. Slots beyond SkillDatas are unbound, so with 2 skills,
		// buttons 2 and 3 get null.
		for (var i = 0; i < 4; ++i)
			m_skillButtons[i].DataBinder = (i < actorData.SkillDatas.Length) ? actorData.SkillDatas[i].DataBinder : null;
		// The first skill is the default description. With no skills, the description frame keeps
		// its previous binding.
		if (actorData.SkillDatas.Length != 0)
			SetDescSkill(null, actorData.SkillDatas[0].DataBinder);

		m_passiveSkillFrame.DataBinder = null;
		// Only Character actors with a nonzero passive skill id get a passive frame binding; all
		// others leave it null.
		if (ActorType.Character == actorData.ActorType)
		{
			var characterData = actorData as CharacterData;
			var passiveSkillID = characterData.Property.passiveSkill;
			if (0 != passiveSkillID)
			{
				var descProperty = BuffTable.GetProperty(passiveSkillID);
				descProperty.RegisterStringParmeter();
				m_passiveSkillFrame.DataBinder = descProperty.DataBinder;
			}
		}
		if (null != m_reinforceTextImage)
		{
			// Level 5 and above picks the beyond label and below 5 the reinforce label, the same
			// split OpenReinforce uses.
			var path = actorData.ReinforceLevel >= 5 ? "mp_ui_text_normal_beyond01" : "mp_ui_text_normal_reinforce01";
			m_reinforceTextImage.ChangeImage(SharedEngine.Game.AssetManager.ImageCompositor.Retrieve(path));
		}
	}

	public override void OnDisableUI()
	{
	}
	
    public override void OnFocus()
	{
		// This repeats only the skill and reinforce-label steps of OnEnableUI, not gems or the
		// passive skill, and also shows the selected actor's render model.
		RenderActorManager.Instance.SetVisible(GlobalData.SelectedActorData);

		var actorData = GlobalData.SelectedActorData;

		for (var i = 0; i < 4; ++i)
			m_skillButtons[i].DataBinder = (i < actorData.SkillDatas.Length) ? actorData.SkillDatas[i].DataBinder : null;
		if (actorData.SkillDatas.Length != 0)
			SetDescSkill(null, actorData.SkillDatas[0].DataBinder);

		if (null == m_reinforceTextImage)
			return;

		var path = actorData.ReinforceLevel >= 5 ? "mp_ui_text_normal_beyond01" : "mp_ui_text_normal_reinforce01";
		m_reinforceTextImage.ChangeImage(SharedEngine.Game.AssetManager.ImageCompositor.Retrieve(path));
	}

	public override void OnLostFocus()
	{
	}

	public void OnOpenItemSetInfo()
	{
		UIManager.Instance.Open("ItemSetFrame");
	}

	public void Sell()
	{
        // -1 means not registered. An actor in a deck slot or on part-time cannot be sold.
        if (-1 != GlobalData.SelectedActorData.RegisteredSlotIdx)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", StringTableManager.UI, 372);
            return;
		}

        if (-1 != GlobalData.SelectedActorData.RegisteredPartTimeIndex)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", StringTableManager.UI, 431);
            return;
		}
		
		var sellGold = GlobalData.SelectedActorData.SellGold;
		// Example: SellGold 1000 and SellGoldRate 10 give 1000 / 100 * 10 = 100, so 1100 is shown.
		if (0 != UserData.Instance.VipGrade)
		{
			var vipData = VIPDatas.Instance.GetData(UserData.Instance.VipGrade);
			float right = sellGold / 100.0f * vipData.SellGoldRate;
			sellGold = sellGold + (int)right;
		}

		Data.StringMap.RegisterString("price", sellGold.ToString());
		UIManager.Instance.OpenMessageBoxYesNo(
			"MessageBoxYesNo", StringTableManager.UI, 328, 108, 14,
			(button, dataBinder) =>
			{
				// The selected actor is read again when the player confirms, not when the box
				// opens.
				var actorData = GlobalData.SelectedActorData;

				PKT_MR_CS_SELL packet = new PKT_MR_CS_SELL();
				// Cardmon actors map to the Cardmon item type and every other actor type to
				// Character.
				packet.itemType = actorData.ActorType == ActorType.Cardmon ? MR.ItemType.Cardmon : MR.ItemType.Character;
				packet.itemUID = actorData.UID;
				packet.itemID = (short)actorData.OriginalID;
				packet.sellGold = actorData.SellGold;

				MRNetwork.GameServer.Enqueue(packet, () =>
				{
					UIManager.Instance.Close(m_uiRoot.name);
				});
			});
	}
	
	public void GemEquip()
	{
		UIManager.Instance.Open("GemFrame");
	}
	
	public void OpenReinforce()
	{
		// Example: level 10 or more is refused, 0–4 opens ReinforceFrame, and 5–9 opens
		// TranscendenceFrame.
		if (10 <= GlobalData.SelectedActorData.ReinforceLevel)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", StringTableManager.UI, 376);
			return;
		}
		if (5 > GlobalData.SelectedActorData.ReinforceLevel)
			UIManager.Instance.Open("ReinforceFrame");
		else
			UIManager.Instance.Open("TranscendenceFrame");
	}
	
	public void OpenTransform()
	{
		// Non-Cardmon actors, and Cardmons with IsExecuteTransform false, open nothing and get no
		// message.
		if (ActorType.Cardmon != GlobalData.SelectedActorData.ActorType)
			return;
		var cardmonData = GlobalData.SelectedActorData as CardmonData;
		if (cardmonData.IsExecuteTransform)
			UIManager.Instance.Open("CardmonTransformFrame");
	}

    public void OnConversion()
    {
        // The checks run in order (level below 40, deck slot, part-time), and only the first
        // failure's message is shown.
        if (40 > GlobalData.SelectedActorData.Level)
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", StringTableManager.UI, 725);
            return;
        }

        if (-1 != GlobalData.SelectedActorData.RegisteredSlotIdx)
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", StringTableManager.UI, 727);
            return;
        }

        if (-1 != GlobalData.SelectedActorData.RegisteredPartTimeIndex)
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", StringTableManager.UI, 726);
            return;
        }

        // The conversion list is fetched first, and pricing and confirmation happen only in its
        // reply callback. If no entry matches, conversionInfo is null and reading buyPrice throws.
        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_CONVERSION_LIST(), () =>
        {
            MR.ItemType itemType = GlobalData.SelectedActorData.ActorType == ActorType.Character ? MR.ItemType.Character : MR.ItemType.Cardmon;
            // Looks up the entry by both grade and item type; characters map to Character,
            // everything else to Cardmon.
            var conversionInfo = Array.Find(GlobalData.Conversions, rhs => ((int)rhs.grade == GlobalData.SelectedActorData.Grade) && (rhs.type == itemType));

            Data.StringMap.RegisterString("price", conversionInfo.buyPrice.ToString());
            UIManager.Instance.OpenMessageBoxYesNo(
                "MessageBoxYesNo", StringTableManager.UI, 720, 204, 14,
                (ui, binder) =>
                {
                    // The back button is disabled from confirmation until the end of Result.
                    GlobalData.IsAbleBackButton = false;
                    PKT_MR_CS_CONVERSION packet = new PKT_MR_CS_CONVERSION();
                    packet.itemType = itemType;
                    packet.itemUID = GlobalData.SelectedActorData.UID;
                    packet.itemID = (short)GlobalData.SelectedActorData.OriginalID;
                    packet.buyType = conversionInfo.buyType;
                    packet.buyPrice = conversionInfo.buyPrice;
                    MRNetwork.GameServer.Enqueue(packet, () =>
                    {
                        GlobalData.AniUIType = AnimationUIType.Gamble;
                        UIManager.Instance.Open("AnimationFrame");
                        // The coroutine handle is kept here and cleared inside Result once the
                        // result screen opens.
                        m_resultCommand = CoroutineManager.Instance.Register(Result());
                    });
                });
        });
    }

	public void OpenComposition()
	{
		// The checks run in order: SSS grade, level below 40, deck slot, part-time registration.
		if ((int)MR.Grade.SSS == GlobalData.SelectedActorData.Grade)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", StringTableManager.UI, 378);
			return;
		}
		else if (40 > GlobalData.SelectedActorData.Level)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", StringTableManager.UI, 370);
            return;
		}
		else if (-1 != GlobalData.SelectedActorData.RegisteredSlotIdx)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", StringTableManager.UI, 379);
            return;
		}
        else if (-1 != GlobalData.SelectedActorData.RegisteredPartTimeIndex)
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", StringTableManager.UI, 432);
            return;
        }
        else
		   	UIManager.Instance.Open("CompositionFrame");
	}

	public void OpenItemSetInfo()
	{
		UIManager.Instance.Open("ItemSetFrame");
	}

	private void SetDescSkill(UIElement button, Data.DataBinder dataBinder = null)
	{
		if (null == dataBinder)
			return;

		// Skill binders expose their SkillData under "Self". Choosing a skill also clears the gem
		// enchanted list.
		var skillData = dataBinder.Get<SkillData>("Self");
		m_descFrame.DataBinder = skillData.DataBinder;
		m_descIcon.Data = skillData.Icon;
		m_gemEnchantedListBox.DataBinder = null;
	}

	private void SetDescGem(UIElement button, Data.DataBinder dataBinder = null)
	{
		if (null == dataBinder)
			return;

		var gemData = dataBinder.Get<GemProperty>("Self");
		m_descFrame.DataBinder = gemData.DataBinder;
		m_descIcon.Data = gemData.IconImage;
		// Gem binders also carry a "GemSocket" entry, whose enchanted binder fills the list.
		var gemSocket = dataBinder.Get<GemSocket>("GemSocket");
		m_gemEnchantedListBox.DataBinder = gemSocket.EnchantedDataBinder;
	}

	public void CloseUI()
	{
		UIManager.Instance.Close(m_uiRoot.name);
	}

    private IEnumerator<CoroutinePhase> Result()
    {
        // Waits 2.5 s for the animation, opens WhiteFrame, waits 0.2 s more, then shows the
        // result.
        yield return Suspend.Do(2.5f);
		UIManager.Instance.Open("WhiteFrame", null, false);
        yield return Suspend.Do(0.2f);
        OpenResult();
        m_resultCommand = null;

		MR.ItemType itemType = GlobalData.SelectedActorData.ActorType == ActorType.Character ? MR.ItemType.Character : MR.ItemType.Cardmon;
        // The chat message carries the pre-conversion id from GlobalData and the actor's current
        // OriginalID.
        MRNetwork.ChatServer.SendConversionMsg(itemType, GlobalData.ConversionOldItemID, GlobalData.SelectedActorData.OriginalID);
        GlobalData.IsAbleBackButton = true;
    }

    private void OpenResult()
    {
        SoundPlayer.Instance.Play("sfx_success");
        var root = UIManager.Instance.Open("ConversionResultFrame");
        var character = root.FindChild<Canvas>("CharacterFrame");
        character.DataBinder = GlobalData.SelectedActorData.DataBinder;
        // This UI closes only after the result frame is opened and bound to the actor.
        CloseUI();
    }

	private List<Button> m_skillButtons = new List<Button>();
	private List<Button> m_gemButton = new List<Button>();

	private UIRoot m_uiRoot;
	private Canvas m_gemFrame;
	private Canvas m_passiveSkillFrame;
	private Canvas m_descFrame;
	private ImageBox m_reinforceTextImage;
	private ListBox m_gemEnchantedListBox;
	private Data.DataSource<SharedEngine.UI.ImageCompositor> m_descIcon = new Data.DataSource<SharedEngine.UI.ImageCompositor>(null, "Icon");
	private ImageBox m_descIconImageBox;
    private CoroutineCommand m_resultCommand;
}

/*
 * Enchants the gem in GlobalData.SelectedGemData by consuming other gems of the same grade as
 * materials. On open, the screen filters the inventory into a usable list and clears the
 * materials. Tapping a listed gem moves it into the material slots, and tapping a filled slot
 * moves it back. Both moves rebuild the list and the slots. Enchanting sends a packet after the
 * player confirms, and the Result coroutine later shows success or failure. The back button stays
 * disabled from confirmation until that coroutine ends.
 */
using System;
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.States;
using SharedEngine.Timer;
using SharedEngine.UI;
using Shared.Data;
using Shared.Helper;
using MR;

public class UIGemEnchant : StateEventScript
{
    private Canvas m_selectedGem;
    private DynamicTextBox m_priceTextBox;
    private DynamicTextBox m_successTextBox;
    private Button m_enchantButton;
    private ListBox m_usableGemsListBox;
    private CoroutineCommand m_resultCommand;

    /// <summary>
    /// Gems the player can still pick as material. A gem is in either this list or m_materialGems,
    /// never both.
    /// </summary>
    private List<GemData> m_usableGems = new List<GemData>();
    private List<GemData> m_materialGems = new List<GemData>();
    private List<Button> m_materialButtons = new List<Button>();
    private DataBinderList m_dataBinderList = new DataBinderList("Items");

    public void Awake()
    {
        UIRoot uiRoot = GetComponent<UIRoot>();
        m_usableGemsListBox = uiRoot.FindChild<ListBox>("Items");
        m_selectedGem = uiRoot.FindChild<Canvas>("SelectedItem");
        m_priceTextBox = uiRoot.FindChild<DynamicTextBox>("Price");
        m_successTextBox = uiRoot.FindChild<DynamicTextBox>("SuccessRate");
        m_enchantButton = uiRoot.FindChild<Button>("EnchantButton");
        m_enchantButton.ButtonCallback = OnInvokeEnchant;

        uiRoot.FindChildren<Button>("MaterialItem", ref m_materialButtons);
        m_materialButtons.ForEach((Button rhs) =>
        {
            rhs.ButtonCallback = OnSelectedMaterialGem;
        });

        m_usableGemsListBox.SelectedCallback = OnSelectedGem;
    }

    public override void OnEnableUI()
    {
        m_selectedGem.DataBinder = GlobalData.SelectedGemData.DataBinder;

        // Fills m_usableGems from the inventory. The filter then drops enchanted gems, the target
        // gem itself and any gem whose grade differs from the target's.
        SingleTon<UserData>.Instance.GemInven.GetItems(ref m_usableGems);
        m_usableGems.RemoveAll((GemData rhs) =>
        {
            return rhs.IsEnchanted
                || GlobalData.SelectedGemData == rhs
                || GlobalData.SelectedGemData.Property.grade != rhs.Property.grade;
        });
        m_usableGemsListBox.DataBinder = m_dataBinderList.SelfDataBinder;

        // Materials from an earlier visit are dropped on every open, because the usable list has
        // just been rebuilt from the inventory.
        m_materialGems.Clear();
        UpdateUsableGems();
        UpdateMaterialGems();

        // The price text is set only when the info packet's response arrives. It is indexed by the
        // target gem's grade.
        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_ENCHANT_GEM_INFO(), () =>
        {
            m_priceTextBox.Text = MRResult.EnchantGemPrices[GlobalData.SelectedGemData.Grade].ToString();
        });
    }

    public override void OnDisableUI()
    {
    }

    public override void OnFocus()
    {
    }

    public override void OnLostFocus()
    {
    }

    public void CloseSelf()
    {
        UIManager.Instance.Close(name);
    }

    private void OnSelectedGem(UIElement selectedUI)
    {
        GemData selectedGem = selectedUI.DataBinder.Get<GemData>("Self");
        // A gem already chosen is ignored, and so is any selection once all four material slots
        // are filled.
        if (m_materialGems.Contains(selectedGem) || 4 == m_materialGems.Count)
            return;

        m_materialGems.Add(selectedGem);
        m_usableGems.Remove(selectedGem);
        UpdateUsableGems();
        UpdateMaterialGems();
    }

    /// <summary>
    /// Empty slots carry a null binder, as UpdateMaterialGems leaves them, so tapping one does
    /// nothing.
    /// </summary>
    private void OnSelectedMaterialGem(UIElement button, DataBinder dataBinder)
    {
        if (null == dataBinder)
            return;

        GemData materialGem = dataBinder.Get<GemData>("Self");
        if (!m_materialGems.Contains(materialGem))
            return;

        m_materialGems.Remove(materialGem);
        m_usableGems.Add(materialGem);
        UpdateUsableGems();
        UpdateMaterialGems();
    }

    public void OnInvokeEnchant(UIElement button, DataBinder dataBinder)
    {
        // At least two materials are required, which is the same threshold that enables the button
        // in UpdateMaterialGems.
        if (2 > m_materialGems.Count)
        {
            UIManager.Instance.OpenInstantMessageBox(519, 0);
            return;
        }

        if (!MRUtil.IsEnoughItem(BuyType.Gold, MRResult.EnchantGemPrices[GlobalData.SelectedGemData.Grade]))
            return;

        // The packet is built and sent only from the Yes callback of the confirmation box.
        UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 325, 21, 14, (UIElement okButton, DataBinder okDataBinder) =>
        {
            // Blocks the back button while the request and the result animation run. Result sets
            // it back to true at its end.
            GlobalData.IsAbleBackButton = false;

            PKT_MR_CS_ENCHANT_GEM packet = new PKT_MR_CS_ENCHANT_GEM();
            packet.upgradeGemID = (short)GlobalData.SelectedGemData.ItemID;
            packet.upgradeGemUID = GlobalData.SelectedGemData.UID;
            packet.useGold = MRResult.EnchantGemPrices[GlobalData.SelectedGemData.Grade];
            for (int i = 0; i < m_materialGems.Count; i++)
            {
                // Only as many materials as the packet's materialGems array holds are copied, and
                // any extra are skipped.
                if (packet.materialGems.Length > i)
                {
                    packet.materialGems[i].id = (short)m_materialGems[i].ItemID;
                    packet.materialGems[i].uid = m_materialGems[i].UID;
                }
            }

            MRNetwork.GameServer.Enqueue(packet, () =>
            {
                // The consumed gems are not returned to m_usableGems, so they do not reappear in
                // the list while this screen stays open.
                m_materialGems.Clear();
                UpdateMaterialGems();

                GlobalData.AniUIType = AnimationUIType.Reinforce;
                UIManager.Instance.Open("AnimationFrame", (DataBinder)null, true);
                // Keeps the registered coroutine in m_resultCommand until Result finishes and
                // clears it.
                m_resultCommand = SingleTon<CoroutineManager>.Instance.Register(Result(), TimerType.Unity, true);
            });
        }, null, null);
    }

    private void UpdateUsableGems()
    {
        // Entries are added without notifying, and a single Notify at the end refreshes the list
        // box once.
        m_dataBinderList.Clear(false);
        m_usableGems.ForEach((GemData rhs) =>
        {
            m_dataBinderList.AddData(rhs.DataBinder, false);
        });
        m_dataBinderList.Notify();
    }

    private void UpdateMaterialGems()
    {
        // Every slot is cleared first, so a slot whose gem was just removed does not keep showing
        // it.
        m_materialButtons.ForEach((Button rhs) =>
        {
            rhs.DataBinder = null;
        });

        for (int i = 0; i < m_materialGems.Count; i++)
        {
            // Materials beyond the number of slot buttons are not shown.
            if (i >= m_materialButtons.Count)
                break;

            m_materialButtons[i].DataBinder = m_materialGems[i].DataBinder;
        }

        if (2 <= m_materialGems.Count)
        {
            m_enchantButton.SetTransition("Enable");
            // The rate is indexed by how many materials are chosen. For example, three materials
            // show EnchantGemRates[3].
            m_successTextBox.Text = MRResult.EnchantGemRates[m_materialGems.Count].ToString();
            return;
        }

        m_enchantButton.SetTransition("Disable");
        m_successTextBox.Text = "0";
    }

    private IEnumerator<CoroutinePhase> Result()
    {
        // Waits 2.5 seconds for the animation frame, then shows a white frame for 0.2 seconds
        // before revealing the outcome.
        yield return Suspend.Do(2.5f);
        UIManager.Instance.Open("WhiteFrame", (DataBinder)null, false);
        yield return Suspend.Do(0.2f);

        if (MRResult.IsSuccessEnchantGem)
        {
            GlobalData.SelectedGemData.AddEnchantedInfo(MRResult.AddGemID);
            SoundPlayer.Instance.Play("sfx_success");
            UIRoot successFrame = UIManager.Instance.Open("GemEnchantSuccessFrame", GlobalData.SelectedGemData.DataBinder, true);
            Button closeButton = successFrame.FindChild<Button>("CloseButton");
            closeButton.ButtonCallback = UIManager.Instance.CloseLastLayer;
            // Only a success closes this screen. After a failure, the screen stays open with empty
            // material slots.
            CloseSelf();
        }
        else
        {
            SoundPlayer.Instance.Play("sfx_fail");
            UIRoot failFrame = UIManager.Instance.Open("GemEnchantFailFrame", GlobalData.SelectedGemData.DataBinder, true);
            Button closeButton = failFrame.FindChild<Button>("CloseButton");
            closeButton.ButtonCallback = UIManager.Instance.CloseLastLayer;
        }

        // Notifies the gem inventory for both outcomes, after the success branch has recorded the
        // new enchant on the target gem.
        SingleTon<UserData>.Instance.GemInven.Notify();
        m_resultCommand = null;
        GlobalData.IsAbleBackButton = true;
    }
}

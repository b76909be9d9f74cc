/*
 * Shows the actor inventory that a deck slot is chosen from. The selected slot's type decides
 * whether it lists characters or cardmons. On enable it copies the inventory into a data list
 * bound to the list box and starts a RenderActorUpdater, which Update ticks each frame. Picking an
 * item fills an empty slot directly; for an occupied slot it opens a compare frame instead. A sort
 * popup reorders the list and both inventories, and stores the sort type in GlobalData.
 */
using MR;
using Shared.Data;
using Shared.Helper;
using SharedEngine.UI;

public class UIDeckInven : SharedEngine.States.StateEventScript
{
    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();

        m_itemListBox = m_uiRoot.FindChild<ListBox>("Items");

        var sortButton = m_uiRoot.FindChild<Button>("SortButton");
        sortButton.ButtonCallback = OpenSortPopUp;

        // Applies the stored sort on wake. At this point m_itemDatas is still the empty initial
        // list, but the call also sorts both inventories and sets the sort label.
        SetSort(GlobalData.InvenSortType);
    }

    public override void OnEnableUI()
    {
        m_itemListBox.SelectedCallback = SelectItem;

        enabled = true;

        var actorDatas = SingleTon<UserData>.Instance.Deck.GetActorDatas();

        // The type of the slot stored by the deck screen decides which inventory is copied. The
        // deck's current actors are passed to the copy.
        var isCharacterSlot = GlobalData.SelectedDeckSlot.DeckType == ActorType.Character;
        m_itemDatas = isCharacterSlot
            ? SingleTon<UserData>.Instance.CharacterInven.CopyItemDataBinder(actorDatas.ToArray())
            : SingleTon<UserData>.Instance.CardmonInven.CopyItemDataBinder(actorDatas.ToArray());

        m_uiRoot.DataBinder = m_sortText.SelfDataBinder;
        m_itemListBox.DataBinder = m_itemDatas.SelfDataBinder;

        // A new updater is created on each enable for the list box. Update ticks it until it is
        // set to null by disable, close or selection.
        m_renderActorUpdater = new RenderActorUpdater(m_itemListBox);

        m_sortText.Data = MRUtil.GetSortTypeTextID(GlobalData.InvenSortType);
    }

    public override void OnDisableUI()
    {
        m_renderActorUpdater = null;
    }

    public override void OnFocus()
    {
    }

    public override void OnLostFocus()
    {
    }

    public void Update()
    {
        if (m_renderActorUpdater == null)
            return;

        m_renderActorUpdater.Update();
    }

    private void SelectItem(UIElement uiElement)
    {
        // For an occupied slot, the chosen actor is kept in GlobalData and the compare frame
        // opens; the updater is dropped before this frame closes. For an empty slot, the item's
        // binder is assigned to the slot at once.
        if (GlobalData.SelectedDeckSlot.IsEmpty == false)
        {
            GlobalData.SelectedActorData = uiElement.DataBinder.Get<ActorData>("Self");

            UIManager.Instance.Open("DeckItemCompareFrame", null, false);

            m_renderActorUpdater = null;

            UIManager.Instance.Close(name);

            return;
        }

        GlobalData.SelectedDeckSlot.ActorDataBinder = uiElement.DataBinder;
        CloseUI();
    }

    public void CloseUI()
    {
        m_renderActorUpdater = null;

        UIManager.Instance.Close(name);
    }

    private void OpenSortPopUp(UIElement uiButton, DataBinder dataBinder)
    {
        var rhsUiSortFrame = UIManager.Instance.Open("SortPopUpFrame", null, true);

        var blankButton = rhsUiSortFrame.GetComponent<Button>();
        blankButton.ButtonCallback = CloseSort;

        rhsUiSortFrame.FindChild<Button>("Grade").ButtonCallback = Sort;
        rhsUiSortFrame.FindChild<Button>("Element").ButtonCallback = Sort;
        rhsUiSortFrame.FindChild<Button>("UID").ButtonCallback = Sort;
        rhsUiSortFrame.FindChild<Button>("Level").ButtonCallback = Sort;
    }

    private void CloseSort(UIElement button, DataBinder dataBinder = null)
    {
        UIManager.Instance.Close("SortPopUpFrame");
    }

    private void Sort(UIElement button, DataBinder dataBinder = null)
    {
        // Button names map to sort types. An unknown name sorts nothing, but the popup still
        // closes.
        switch (button.name)
        {
            case "Grade":
                SetSort(MRSort.SortType.Grade);
                break;
            case "Element":
                SetSort(MRSort.SortType.Element);
                break;
            case "UID":
                SetSort(MRSort.SortType.UID);
                break;
            case "Level":
                SetSort(MRSort.SortType.Level);
                break;
        }

        //  닫을 타이밍은 Sort보단 뒤에서 해줘야.. 할 것 같다.
        CloseSort(null);
    }

    private void SetSort(MRSort.SortType sortType)
    {
        GlobalData.InvenSortType = sortType;

        switch (sortType)
        {
            case MRSort.SortType.Grade:
                m_itemDatas.Sort(MRSort.Grade);
                break;
            case MRSort.SortType.Element:
                m_itemDatas.Sort(MRSort.Element);
                break;
            case MRSort.SortType.UID:
                m_itemDatas.Sort(MRSort.UID);
                break;
            case MRSort.SortType.Level:
                m_itemDatas.Sort(MRSort.Level);
                break;
        }

        // Both inventories are resorted, so copies made by later OnEnableUI calls follow the
        // chosen order.
        SingleTon<UserData>.Instance.CharacterInven.Sort(GlobalData.InvenSortType);
        SingleTon<UserData>.Instance.CardmonInven.Sort(GlobalData.InvenSortType);

        m_sortText.Data = MRUtil.GetSortTypeTextID(sortType);

        // The updater is reset only while it exists, that is, between enable and close or disable.
        if (m_renderActorUpdater != null)
            m_renderActorUpdater.Reset();
    }

    private UIRoot m_uiRoot;

    private ListBox m_itemListBox;
    private DataBinderList m_itemDatas = new DataBinderList();

    private DataSource<int> m_sortText = new DataSource<int>(0, "SortText");

    private RenderActorUpdater m_renderActorUpdater;
}

/*
 * Drives an album screen with five categories: hero and cardmon catalogues filtered by grade, and
 * three collection lists whose rewards can be claimed. Awake finds the widgets and wires their
 * callbacks, so it has to run before OnEnableUI. Picking a category in the album list goes through
 * OnSelectedListBox, which switches the active view and rebinds it. Grade pop-ups feed the chosen
 * grade back into SelectHeroGrade, SelectCardmonGrade or UpdateCollectionView. Reward buttons are
 * restyled from the user's owned characters and cardmons and from the rewards already claimed, and
 * a claim is sent to the game server as a collection reward packet.
 */
using System.Collections.Generic;
using Shared;
using Shared.Data;
using Shared.Helper;
using SharedEngine.States;
using SharedEngine.UI;

public class UIAlbum : StateEventScript
{
    private ListBox m_albumListBox = null;
    /// <summary>
    /// Category element currently highlighted in the album list; OnSelectedListBox compares against
    /// it so that reselecting the same entry is ignored.
    /// </summary>
    private UIElement m_selectedCategory = null;
    /// <summary>
    /// View canvas that is active right now; it is hidden before another one is shown, and
    /// OnSelectGrade looks through it for item lists.
    /// </summary>
    private UIElement m_currentView = null;

    private Canvas m_cardmonView = null;
    private Button m_cardmonRankButton = null;
    private Canvas m_heroView = null;
    private Button m_heroRankButton = null;

    private Canvas m_collectionView = null;
    private ListBox m_collectionListBox = null;
    private TextBox m_collectionGradeTextBox = null;
    /// <summary>
    /// Filled by UpdateCollectionView with the current collection view's reward buttons and walked
    /// again by UpdateRewardButton, including after a server reply.
    /// </summary>
    private List<Button> m_rewardButtons = new List<Button>();

    /// <summary>
    /// Grade that filters the collection lists; it starts at 1 and only OnSelectGrade changes it
    /// afterwards.
    /// </summary>
    private int m_collectionGrade = 1;
    private string m_collectionName = "";

    /// <summary>
    /// The hero and cardmon grades are not reset in OnDisableUI, so reopening the screen shows the
    /// grade that was last chosen.
    /// </summary>
    private int m_heroGrade = 1;
    private DataSource<int> m_acquireHeroCount = new DataSource<int>(0);
    private DataSource<int> m_totalHeroCount = new DataSource<int>(0);
    private DataBinder m_heroDataBinder = null;
	private DataBinderList m_totalHeroList = new DataBinderList();

    private int m_cardmonGrade = 1;
    private DataSource<int> m_acquireCardmonCount = new DataSource<int>(0);
    private DataSource<int> m_totalCardmonCount = new DataSource<int>(0);
    private DataBinder m_cardmonDataBinder = null;
	private DataBinderList m_totalCardmonList = new DataBinderList();

    /// <summary>
    /// Id of the collection whose reward was last requested, set just before the packet is queued.
    /// </summary>
    private int m_selectedCollectionID = -1;
    private DataBinderList m_collectionDataBinders = new DataBinderList("Collection");
    private DataSource<int> m_collectionGradeText = new DataSource<int>(0, "GradeText");

	/// <summary>
	/// Built once on first read and reused afterwards, so later writes to the count sources and the
	/// item list reach the same binder the view is bound to.
	/// </summary>
	private DataBinder TotalCardmonDataBinder
	{
		get
        {
            if (null == m_cardmonDataBinder)
            {
                m_cardmonDataBinder = new DataBinder();
                m_cardmonDataBinder.SetDelegator("TotalCardmonCountNumber", m_totalCardmonCount.Delegator);
                m_cardmonDataBinder.SetDelegator("AcquireCardmonCountNumber", m_acquireCardmonCount.Delegator);
                m_cardmonDataBinder.SetDelegator("Items", m_totalCardmonList.Delegator);
            }
            return m_cardmonDataBinder;
		}
	}

    /// <summary>
    /// Same lazy build as the cardmon binder, but over the hero counts and hero list.
    /// </summary>
    private DataBinder TotalHeroDataBinder
    {
        get
        {
            if (null == m_heroDataBinder)
            {
                m_heroDataBinder = new DataBinder();
                m_heroDataBinder.SetDelegator("TotalHeroCountNumber", m_totalHeroCount.Delegator);
                m_heroDataBinder.SetDelegator("AcquireHeroCountNumber", m_acquireHeroCount.Delegator);
                m_heroDataBinder.SetDelegator("Items", m_totalHeroList.Delegator);
            }
            return m_heroDataBinder;
        }
    }

    /// <summary>
    /// Every widget is looked up by child name, and the collection grade text starts at grade 1.
    /// </summary>
    public void Awake()
    {
        UIRoot uiRoot = this.GetComponent<UIRoot>();
        m_albumListBox = uiRoot.FindChild<ListBox>("AlbumList");
        m_albumListBox.SelectedCallback = OnSelectedListBox;

        m_cardmonView = uiRoot.FindChild<Canvas>("Cardmon");
        m_heroView = uiRoot.FindChild<Canvas>("Hero");

        m_collectionView = uiRoot.FindChild<Canvas>("CollectionView");
        m_collectionListBox = m_collectionView.FindChild<ListBox>("Collection");
        m_collectionGradeTextBox = m_collectionView.FindChild<TextBox>("GradeText");

        Button button = m_collectionView.FindChild<Button>("SelectedGradeButton");
        button.ButtonCallback = OnOpenCollectionGradeBox;

		m_cardmonRankButton = m_cardmonView.FindChild<Button>("SelectRank");
		m_heroRankButton = m_heroView.FindChild<Button>("SelectRank");

		m_cardmonRankButton.ButtonCallback = OnChangeCardmonGrade;
        m_heroRankButton.ButtonCallback = OnChangeHeroGrade;

        SetCollectionGrade(1);
    }

    /// <summary>
    /// The three views are hidden first, and the hero category is then selected as the default.
    /// This always takes effect because OnDisableUI clears m_selectedCategory, so the early return
    /// in OnSelectedListBox does not fire.
    /// </summary>
    public override void OnEnableUI()
    {
        m_cardmonView.IsActive = false;
        m_heroView.IsActive = false;
        m_collectionView.IsActive = false;
        
        m_collectionListBox.DataBinder = m_collectionDataBinders.SelfDataBinder;
        m_collectionGradeTextBox.DataBinder = m_collectionGradeText.SelfDataBinder;

        UIElement uiElement = m_albumListBox.FindChild<Canvas>("Hero");
        OnSelectedListBox(uiElement);

		// Icon colours and level rewards for both tables are refreshed in album mode each time the
		// screen is enabled; OnFocus repeats only the colour refresh.
		CharacterTable.UpdateIconColor(ItemDataMode.ItemAlbum);
        CardmonTable.UpdateIconColor(ItemDataMode.ItemAlbum);

        CharacterTable.UpdateLevelReward();
        CardmonTable.UpdateLevelReward();
    }

    /// <summary>
    /// Drops the highlight and the current view, empties the collection list and clears the
    /// selected actor, so the next OnEnableUI starts from a blank state.
    /// </summary>
    public override void OnDisableUI()
    {
        if (null != m_selectedCategory)
        {
            m_selectedCategory.FindChild<ImageBox>("Button").SetTransition("Deactive");
        }

        m_currentView = null;
        m_selectedCategory = null;

        m_collectionDataBinders.Clear(false);

        GlobalData.SelectedActorData = null;
    }

    public override void OnFocus()
    {
        CharacterTable.UpdateIconColor(ItemDataMode.ItemAlbum);
        CardmonTable.UpdateIconColor(ItemDataMode.ItemAlbum);
    }

    public override void OnLostFocus() { }

    /// <summary>
    /// Moves the highlight from the old category to the new one, hides the old view and chooses the
    /// new view from the element name. A name outside the five cases leaves no view active.
    /// </summary>
    private void OnSelectedListBox(UIElement uiElement)
    {
        if (m_selectedCategory == uiElement) { return; }

        if (null != m_selectedCategory)
        {
            m_selectedCategory.FindChild<ImageBox>("Button").SetTransition("Deactive");
        }
        m_selectedCategory = uiElement;
        m_selectedCategory.FindChild<ImageBox>("Button").SetTransition("Active");

        // The old view is hidden before the switch, so only one view is ever active at a time.
        if (null != m_currentView)
        {
            m_currentView.IsActive = false;
            m_currentView = null;
        }

        switch(uiElement.name)
        {
        case "Hero":
            SelectHeroGrade(m_heroGrade);
            m_heroView.DataBinder = TotalHeroDataBinder;
            m_currentView = m_heroView;

            break;

        case "Cardmon":
            SelectCardmonGrade(m_cardmonGrade);
            m_cardmonView.DataBinder = TotalCardmonDataBinder;
            m_currentView = m_cardmonView;

            break;

        // All three collection categories share one canvas; UpdateCollectionView activates it and
        // sets m_currentView itself.
        case "HeroCollection":
        case "CardmonCollection":
        case "ChapterCollection":
            UpdateCollectionView(uiElement.name);

            break;
        }

        // Each "Items" list box in the new view opens the item info frame when an entry is
        // selected.
        if (null != m_currentView)
        {
            m_currentView.IsActive = true;

            List<ListBox> listBoxes = new List<ListBox>();
            m_currentView.FindChildren<ListBox>("Items", ref listBoxes);

            listBoxes.ForEach((ListBox rhs) =>
                {
                    rhs.SelectedCallback = this.OnSelectedItemInfo;
                });
        }
    }

    /// <summary>
    /// Rebuilds the collection list for one category at the current collection grade, then rewires
    /// the reward and reward-info buttons. The category defaults to Cardmon when the name is not
    /// matched.
    /// </summary>
    private void UpdateCollectionView(string collectionName)
    {
        List<CollectionProperty> properties = null;
        List<Button> rewardInfoButtons = new List<Button>();
        CollectionCategory collectionCategory = CollectionCategory.Cardmon;

        m_collectionView.IsActive = true;
        m_currentView = m_collectionView;
        m_collectionDataBinders.Clear(false);
        m_collectionName = collectionName;

        switch (collectionName)
        {
        case "HeroCollection":
            collectionCategory = CollectionCategory.Character;
            break;

        case "CardmonCollection":
            collectionCategory = CollectionCategory.Cardmon;
            break;

        case "ChapterCollection":
            collectionCategory = CollectionCategory.Chapter;
            break;
        }

        properties = CollectionTable.GetProperties(collectionCategory);
        // Keeps only the entries whose grade equals m_collectionGrade; for example, with grade 2
        // selected, the grade 1, 3 and 4 entries are removed.
        properties.RemoveAll((CollectionProperty rhs) => { return rhs.grade != m_collectionGrade; });
        // Entries are added with false, and the list is published by the single Notify call that
        // follows.
        properties.ForEach((CollectionProperty rhs) => { m_collectionDataBinders.AddData(rhs.DataBinder, false); });
        m_collectionDataBinders.Notify();

        m_rewardButtons.Clear();

        // The list is cleared first because FindChildren appends to the list passed by ref.
        m_currentView.FindChildren<Button>("RewardButton", ref m_rewardButtons);
        m_currentView.FindChildren<Button>("RewardInfoButton", ref rewardInfoButtons);
        rewardInfoButtons.ForEach((Button rhs) => { rhs.ButtonCallback = OnSelectedRewardInfo; });

        UpdateRewardButton();
    }

    /// <summary>
    /// Sets each visible reward button to one of three states: already claimed (complete text,
    /// inactive, no callback), claimable (get-reward text, active, OnRewardButton), or not yet
    /// earned (get-reward text, inactive, no callback).
    /// </summary>
    private void UpdateRewardButton()
    {
        foreach (Button button in m_rewardButtons)
        {
            // Buttons whose owner is hidden are skipped and keep their previous state.
            if (button.m_owner.IsActive)
            {
                CollectionProperty collectionProperty = button.DataBinder.Get<CollectionProperty>("Self");
                ImageBox textBox = button.FindChild<ImageBox>("TextImage");
                // The claimed check comes first, so a finished collection stays inactive even when
                // every required item is owned.
                if (SingleTon<UserData>.Instance.ContaindCollectionReward((short)collectionProperty.id))
                {
                    textBox.ChangeImage(ImageCompositor.Retrieve("mp_ui_text_normal_rewardcomplete01"));
                    button.SetTransition("Inactive");
                    button.ButtonCallback = null;
                }
                else if (IsAcceptable(collectionProperty))
                {
                    textBox.ChangeImage(ImageCompositor.Retrieve("mp_ui_text_normal_getreward01"));
                    button.SetTransition("Active");
                    button.ButtonCallback = OnRewardButton;
                }
                else
                {
                    textBox.ChangeImage(ImageCompositor.Retrieve("mp_ui_text_normal_getreward01"));
                    button.SetTransition("Inactive");
                    button.ButtonCallback = null;
                }
            }
        }
    }

    /// <summary>
    /// Opens the shared grade selection frame and points each button found under "00" to the
    /// cardmon grade handler; the button names must parse as integers.
    /// </summary>
    private void OnChangeCardmonGrade(UIElement button, DataBinder dataBinder)
    {
        UIRoot uiRoot = UIManager.Instance.Open("SelectGradeFrame", null, true);

        List<Button> buttons = new List<Button>();
        uiRoot.FindChildren<Button>("00", ref buttons);
        buttons.ForEach((Button rhs) => { rhs.ButtonCallback = null; });
        buttons.ForEach((Button rhs) => { rhs.ButtonCallback = OnSelectedCardmonGrade; });
    }

    private void OnChangeHeroGrade(UIElement button, DataBinder dataBinder)
    {
        UIRoot uiRoot = UIManager.Instance.Open("SelectGradeFrame", null, true);
        Button closeButton = uiRoot.FindChild<Button>("CloseButton");
        closeButton.ButtonCallback = UIManager.Instance.CloseLastLayer;

        List<Button> buttons = new List<Button>();
        uiRoot.FindChildren<Button>("00", ref buttons);
        buttons.ForEach((Button rhs) => { rhs.ButtonCallback = null; });
        buttons.ForEach((Button rhs) => { rhs.ButtonCallback = OnSelectedHeroGrade; });
    }

    /// <summary>
    /// The pop-up layer is closed first, and the button name is then parsed as the grade; a name
    /// that is not numeric throws in int.Parse.
    /// </summary>
    private void OnSelectedCardmonGrade(UIElement button, DataBinder dataBinder)
    {
        UIManager.Instance.CloseLastLayer();
        m_cardmonGrade = int.Parse(button.name);
		SelectCardmonGrade(m_cardmonGrade);
    }

    private void OnSelectedHeroGrade(UIElement button, DataBinder dataBinder)
    {
        UIManager.Instance.CloseLastLayer();
        m_heroGrade = int.Parse(button.name);
		SelectHeroGrade(m_heroGrade);
    }

    /// <summary>
    /// Cardmon rewards open the item info frame for a level 1 cardmon built from the reward's item
    /// id, and gamble rewards show the gamble description as an instant message. Any other item
    /// type does nothing.
    /// </summary>
    private void OnSelectedRewardInfo(UIElement selectedItem, DataBinder dataBinder)
    {
        CollectionProperty collectionProperty = dataBinder.Get<CollectionProperty>("Self");

        MR.ItemType itemType = collectionProperty.itemType;
        switch(itemType)
        {
        case MR.ItemType.Cardmon:
            CardmonProperty cardmonProperty = CardmonTable.GetProperty(collectionProperty.itemID);
            GlobalData.SelectedActorData = new CardmonData(cardmonProperty.id, 1, 0, 0, -1, false);
            UIManager.Instance.Open("CollectionItemInfoFrame", null, true);

            break;

        case MR.ItemType.Gamble:
            GambleData gambleData = SingleTon<Gamble>.Instance.FindData(collectionProperty.itemID);
            UIManager.Instance.OpenInstantMessageBox(gambleData.DescID);

            break;
        }
    }

    /// <summary>
    /// The entry's "Self" value has to be a delegator over a cardmon or character property;
    /// anything else returns without opening a frame.
    /// </summary>
    private void OnSelectedItemInfo(UIElement selectedItem )
    {
        object data = selectedItem.DataBinder.Get("Self");
        ActorData actorData = null;
        if( data is DataDelegator<CardmonProperty> )
        {
            DataDelegator<CardmonProperty> cardmonProperty = data as DataDelegator<CardmonProperty>;
            CardmonProperty property = cardmonProperty.GetData();
            actorData = new CardmonData(property.id, 1, 0, 0, -1, false);
        }
        else if( data is DataDelegator<CharacterProperty> )
        {
            DataDelegator<CharacterProperty> characterProperty = data as DataDelegator<CharacterProperty>;
            CharacterProperty property = characterProperty.GetData();
            actorData = new CharacterData(property.id, 1, 0, 0, -1);
        }
        if( actorData == null )
            return;

        // The selected actor is stored before the info frame opens; OnDisableUI resets it to null.
        GlobalData.SelectedActorData = actorData;
        UIManager.Instance.Open("CollectionItemInfoFrame", null, true);
    }

    /// <summary>
    /// True only when the user owns every id in AcquireIDs, checked as cardmons for Cardmon and
    /// Chapter collections and as characters for Character ones. For example, ids {5, 9} with only
    /// 5 owned returns false at 9. An empty id list returns true.
    /// </summary>
    private bool IsAcceptable(CollectionProperty collectionProperty)
    {
        foreach (int acquireID in collectionProperty.AcquireIDs)
        {
            switch(collectionProperty.category)
            {
            case CollectionCategory.Cardmon:
            case CollectionCategory.Chapter:
                if (!SingleTon<UserData>.Instance.Collection.HasCardmon((short)acquireID))
                {
                    return false;
                }

                break;

            case CollectionCategory.Character:
                if (!SingleTon<UserData>.Instance.Collection.HasCharacter((short)acquireID))
                {
                    return false;
                }

                break;
            }
        }

        return true;
    }

    /// <summary>
    /// Ownership is checked again before the claim is sent.
    /// </summary>
    private void OnRewardButton(UIElement button, DataBinder dataBinder)
    {
        CollectionProperty collectionProperty = dataBinder.Get<CollectionProperty>("Self");
        if (IsAcceptable(collectionProperty))
        {
            m_selectedCollectionID = collectionProperty.id;
            // When the server answers, a confirmation box opens and the reward buttons are
            // restyled from the current user data.
            MRNetwork.GameServer.Enqueue(new PKT_MR_CS_COLLECTION_REWARD { collectionID = (short)m_selectedCollectionID }, () =>
                {
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 343, 21, null);
                    UpdateRewardButton();
                });
        }
    }

	/// <summary>
	/// Reloads the hero list for one grade, counts how many heroes the user owns by collection id,
	/// publishes both counts and the grade label, and then notifies the list. For example, 12
	/// heroes with 4 owned gives 4 acquired out of 12.
	/// </summary>
	private void SelectHeroGrade(int grade)
	{
		m_totalHeroList.Clear(false);
		CharacterTable.GetAllDataBinder(ref m_totalHeroList, grade);

		int acquireCount = 0;
		// Counting happens after the list is refilled, so the totals always match the list being
		// shown.
		foreach (DataBinder dataBinder in m_totalHeroList.DataBinders)
		{
			CharacterProperty characterProperty = dataBinder.Get<CharacterProperty>("Self");
			if (SingleTon<UserData>.Instance.Collection.HasCharacter((short)characterProperty.collectionID))
			{
				acquireCount++;
			}
		}

		m_acquireHeroCount.Data = acquireCount;
		m_totalHeroCount.Data = m_totalHeroList.Count;
		m_heroRankButton.FindChild<TextBox>("ButtonText").SetTextID(MRUtil.GetGradeTextID(grade));
		m_totalHeroList.Notify();
	}

	/// <summary>
	/// Same steps as SelectHeroGrade, run over the cardmon table and checked with HasCardmon.
	/// </summary>
	private void SelectCardmonGrade(int grade)
	{
		m_totalCardmonList.Clear(false);
		CardmonTable.GetAllDataBinder(ref m_totalCardmonList, grade);

	    int acquireCount = 0;
		foreach (DataBinder dataBinder in m_totalCardmonList.DataBinders)
		{
			CardmonProperty cardmonProperty = dataBinder.Get<CardmonProperty>("Self");
			if (SingleTon<UserData>.Instance.Collection.HasCardmon((short)cardmonProperty.collectionID))
			{
				acquireCount++;
			}
		}

        m_acquireCardmonCount.Data = acquireCount;
		m_totalCardmonCount.Data = m_totalCardmonList.Count;
		m_cardmonRankButton.FindChild<TextBox>("ButtonText").SetTextID(MRUtil.GetGradeTextID(grade));
		m_totalCardmonList.Notify();
	}

    public void CloseSelf()
    {
        UIManager.Instance.CloseLastLayer();
    }

    /// <summary>
    /// Stores the grade used by the collection filter and updates the bound phase label text id.
    /// </summary>
    private void SetCollectionGrade(int grade)
    {
        m_collectionGrade = grade;
        m_collectionGradeText.Data = MRUtil.GetPhaseTextID(grade);
    }

    /// <summary>
    /// The pop-up's root button closes it, and every button found under "Grade0" selects a grade.
    /// </summary>
    private void OnOpenCollectionGradeBox(UIElement uiElement, DataBinder dataBinder)
    {
        UIRoot uiRoot = UIManager.Instance.Open("GradePopUpFrame", null, true);
        Button button = uiRoot.GetComponent<Button>();
        button.ButtonCallback = this.CloseGradePopUp;

        List<Button> selectedGradeButtons = new List<Button>();
        uiRoot.FindChildren<Button>("Grade0", ref selectedGradeButtons);
        selectedGradeButtons.ForEach((Button rhs) => { rhs.ButtonCallback = this.OnSelectGrade; });
    }

    /// <summary>
    /// Maps Grade01 to Grade04 onto grades 1 to 4; any other name gives 0.
    /// </summary>
    void OnSelectGrade(UIElement uiElement, DataBinder dataBinder)
    {
        int selectedGrade = 0;
        switch (uiElement.name)
        {
        case "Grade01":
            selectedGrade = 1;
            break;

        case "Grade02":
            selectedGrade = 2;
            break;

        case "Grade03":
            selectedGrade = 3;
            break;

        case "Grade04":
            selectedGrade = 4;
            break;
        }

        // Picking the grade that is already active returns here and leaves the pop-up open.
        if (m_collectionGrade == selectedGrade)
        {
            return;
        }

        SetCollectionGrade(selectedGrade);
        UpdateCollectionView(m_collectionName);

        // UpdateCollectionView has made the collection canvas the current view, so its "Items"
        // list boxes are hooked to the item info handler again.
        List<ListBox> listBoxes = new List<ListBox>();
        m_currentView.FindChildren<ListBox>("Items", ref listBoxes);
        listBoxes.ForEach((ListBox rhs) => { rhs.SelectedCallback = this.OnSelectedItemInfo; });

        CloseGradePopUp(null, null);
    }

    void CloseGradePopUp(UIElement uiElement, DataBinder dataBinder)
    {
        UIManager.Instance.Close("GradePopUpFrame");
    }
}

using Shared.Data;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the item sets for the selected actor, or for the selected deck slot's actor when no actor
/// is selected.
/// </summary>
public sealed class UIItemSet : SharedEngine.States.StateEventScript
{
    private SharedEngine.UI.ListBox m_itemListBox;

    // 프로퍼티들의 정보를 담은 바인더.
    private DataBinderList m_dataBinderList = new DataBinderList("ItemSetList");

	public void Awake () 
    {
        SharedEngine.UI.UIRoot uiRoot = GetComponent<SharedEngine.UI.UIRoot>();

        m_itemListBox = uiRoot.FindChild<SharedEngine.UI.ListBox>("ItemSetList");
	}
	
	public override void OnEnableUI()
    {
        // 화면 메인 바인더는 데이터를 통합해서 관리하기때문에 별도의 바인더를 사용.
        // 최적화를 위해서 오브젝트 풀링 방식처럼 Clear(false) 로 통합 바인더에 아이템이 들어갔다 한번만 Notify를 호출
        m_dataBinderList.Clear(false);

        ActorData selectedCharacterData = GlobalData.SelectedActorData;
        
        // new 연산으로 자원 낭비되는것을 방지하기 위해 GlobalData의 선택된 아이템의 정보를 가지고 있음.
        if (null == selectedCharacterData && null != GlobalData.SelectedDeckSlot)
        {
            selectedCharacterData = GlobalData.SelectedDeckSlot.ActorData;
        }

        // Either GlobalData.SelectedActorData or GlobalData.SelectedDeckSlot must be set, or this
        // line dereferences null.
        List<ItemSetProperty> propList = ItemSetTable.GetItemSetProperties(selectedCharacterData.ActorType, selectedCharacterData.OriginalID);
        foreach (ItemSetProperty prop in propList)
        {
            m_dataBinderList.AddData(prop.DataBinder, false);
        }

        m_dataBinderList.Notify();

        m_itemListBox.DataBinder = m_dataBinderList.SelfDataBinder;

        // Description IDs are updated after binding; the table's data binders are shared with the
        // list.
        foreach (ItemSetProperty prop in propList)
        {
            prop.UpdateDescID();
        }

        CharacterTable.UpdateIconColor(ItemDataMode.ItemSet);
        CardmonTable.UpdateIconColor(ItemDataMode.ItemSet);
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
        SharedEngine.UI.UIManager.Instance.CloseLastLayer();
    }
}

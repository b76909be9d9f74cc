/*
 * Attaches a selection overlay for one inventory item to a parent UI element and keeps the item's
 * uid, id and sell price. The constructor picks the actor or gem overlay, adds it as a child and
 * requests clipping. Clear detaches and restores it, moves it back under the scaled root and
 * zeroes the fields.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;
using Shared.Data;
using MR;
using SharedEngine.UI;

using DataBinder = Shared.Data.DataBinder;

public class SelectData
{
	public long uid;
	public int itemID;
	public int sellPrice;
	public UIRoot uiRoot;
	UIElement parentUI;

	public SelectData(long _uid, int id, int price, UIElement _parentUI, bool isActorData)
	{
		string path = isActorData ? "InvenSelectedUI" : "InvenGemSelectedUI";
		uiRoot = UIManager.Instance.CreateUI(path, GUINodeType.Scaled, null);
		uid = _uid;
		parentUI = _parentUI;
		itemID = id;
		sellPrice = price;

		parentUI.Children.Add(uiRoot.UIElement);
		uiRoot.transform.parent = parentUI.m_childNode;
		uiRoot.transform.localPosition = isActorData ? new Vector3(0, 116, -10) : new Vector3(0, -4.77f,  -10);
		uiRoot.UIElement.SetAlpha(255);

		_parentUI.RequestClip();		
	}

	public void Clear()
	{
		parentUI.Children.Remove(uiRoot.UIElement);
		uiRoot.Restore();
		uiRoot.transform.parent = UIManager.Instance.ScaleNode.transform;
		uid = 0;
		itemID = 0;
		sellPrice = 0;
	}
}

/*
 * Binds the chat server's full message list to the battle chat list box on enable, and every frame
 * shortens each message that reports a clipped index by cutting two characters before it and
 * appending an ellipsis. OpenChatFrame opens the separate chat frame.
 */
using Shared;
using Shared.Helper;
using SharedEngine.States;
using SharedEngine.UI;

public class UIBattleChat : StateEventScript
{
	private ListBox m_chatListBox;

	public void Awake()
	{
		UIRoot uiRoot = GetComponent<UIRoot>();
		m_chatListBox = uiRoot.FindChild<ListBox>("ChatMessages");
	}

	public override void OnEnableUI()
	{
		m_chatListBox.DataBinder = MRNetwork.ChatServer.AllMessages;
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

	public void OpenChatFrame()
	{
		UIManager.Instance.Open("ChatFrame", null, true);
	}

	public void Update()
	{
		foreach (ResizeTextBox resizeText in m_chatListBox.Children)
		{
			int clippedStringIndex = resizeText.GetClippedStringIndex(1);
			// Skips a message that fits or is too short to trim, and goes on to the messages after
			// it.
			if (-1 == clippedStringIndex)
				continue;

			if (0 >= clippedStringIndex - 2)
				continue;

			// Example: a clipped index of 10 keeps characters 0 to 7 and adds "...". Indices of 2
			// or less were skipped above, because they would leave no text.
			resizeText.Text = resizeText.Text.Remove(clippedStringIndex - 2);
			resizeText.Text += "...";

		}
	}
}

/*
 * Holds fixed UI messages per language, along with helpers that split guild chat lines. Guild
 * names are framed by a pair of #$ markers, as in the GuildChat format. GetGuildName returns the
 * text between the first pair, and RemoveGuildName returns what follows with every marker
 * stripped. Both catch any exception; GetGuildName then returns null and RemoveGuildName returns
 * its input.
 */
using System;

public class LocalString
{
	/// <summary>
	/// Example: for '#$Foo#$#00FF00#Bob : hi' the start is 0 and the end is 5, because the second
	/// search starts at index 2, past the opening marker. Substring(0, 5) is '#$Foo', and stripping
	/// the markers leaves 'Foo'. With no second marker the end is -1, the negative length makes
	/// Substring throw, and the catch returns null. A null msg also lands in the catch.
	/// </summary>
	public static string GetGuildName(string msg)
	{
		try
		{
			int nameBeginIndex = msg.IndexOf("#$", 0);
			int nameTerminationIndex = msg.IndexOf("#$", 2);
			if (nameTerminationIndex == 0)
				return null;
			string name = msg.Substring(nameBeginIndex, nameTerminationIndex - nameBeginIndex);
			name = name.Replace("#$", "");
			return name;
		}
		catch
		{
			return null;
		}
	}
	/// <summary>
	/// Uses the same marker search as GetGuildName. For '#$Foo#$#00FF00#Bob : hi' it keeps the text
	/// from index 5, '#$#00FF00#Bob : hi', then drops every #$ to give '#00FF00#Bob : hi'. Any text
	/// before the opening marker is dropped too, since the cut starts at the closing marker.
	/// </summary>
	public static string RemoveGuildName(string msg)
	{
		try
		{
			int nameBeginIndex = msg.IndexOf("#$", 0);
			int nameTerminationIndex = msg.IndexOf("#$", 2);
			if (nameTerminationIndex == 0)
				return msg;

			msg = msg.Substring(nameTerminationIndex);
			msg = msg.Replace("#$", "");
			return msg;
		}
		catch
		{
			return msg;
		}
	}

	/* index  0 : ko */
	/* index  1 : tw */
	/* index  2 : eg */
	/* index  3 : tw */
	public static string[] VersionCheck = {
		  "버전 체크 중입니다...",
		  "正在確認版本。",
		  "Checking versions…",
		  "正在確認版本。"
	  };
	  /// <summary>
	  /// All the message arrays keep the same four-slot language order, so a single index selects
	  /// one language across all of them. Adding a language means appending an entry to every
	  /// array.
	  /// </summary>
	  public static string[] FileLoading = {
		  "파일 로드 중입니다...",
		  "等待派對入場中，請稍後",
		  "Loading files…",
		  "等待派對入場中，請稍後"
	  };
	  public static string[] FileDownloading = {
		  "파일 다운로드 중입니다...",
		  "正在下載遊戲資料。",
		  "Downloading files…",
		  "正在下載遊戲資料。"
	  };
	  public static string[] Complete = {
		  "모든 작업이 완료되었습니다.",
		  "資料讀取完成。",
		  "Completed.",
		  "資料讀取完成。"
	  };
	  public static string[] TimeOutString = {
		  "시간이 초과되었습니다.",
		  "讀取時間超過。",
		  "Time exceeded.",
		  "讀取時間超過。"
	  };
	  /// <summary>
	  /// The \\n sequences stay in the string as a backslash followed by n, and #rrggbb# marks are
	  /// color tags. {0:#0.##} shows the size in MB with up to two decimals, so 12.5 prints as 12.5
	  /// and 3 prints as 3.
	  /// </summary>
	  public static string[] DownloadWarning = {
		  "3G/4G망으로 접속하는 경우 요금제에 따라 데이터 요금이 발생 할 수 있습니다.\\n(최초 1회만 다운로드 받습니다.)\\n#ff0000#(총 용량 : {0:#0.##}MB)",
		  " 確定進行更新？很快就好囉~\\n#ff0000#(需要總容量：{0:#0.##}MB)",
		  "Using your 3G/4G connection may incur additional data charges assessed by your provider.\\n(Download only first time.)\\n#ff0000#(Total : {0:#0.##}MB)",
		  " 確定進行更新？很快就好囉~\\n#ff0000#(需要總容量：{0:#0.##}MB)"
	  };
	  public static string[] DownloadApkMsg1 = {
		  "새로운 버전의 클라이언트가 업데이트 되었습니다. 3G/4G망으로 접속하는 경우 요금제에 따라 데이터 요금이 발생 할 수 있습니다.\\n(최초 1회만 다운로드 받습니다.)\\n#ff0000#(총 용량 : {0:#0.##}MB)",
		  "新的版本已上線，若您正在使用3G或4G的網路，可能會產生額外的收費。\\n(只需下載第一次)\\n#ff0000#(需要總容量： {0:#0.##}MB)",
		  "New client version has been updated. Using your 3G/4G connection may incur additional data charges assessed by your provider.\\n(Download only first time.)\\n#ff0000#(Total : {0:#0.##}MB)",
		  "新的版本已上線，若您正在使用3G或4G的網路，可能會產生額外的收費。\\n(只需下載第一次)\\n#ff0000#(需要總容量： {0:#0.##}MB)"
	  };
	  public static string[] DownloadApkMsg2 = {
		  "새로운 버전의 클라이언트가 업데이트 되었습니다. 업데이트를 위해 구글플레이로 이동하시겠습니까?",
		  "新的版本已上線，要立即移動到Google Play更新最新版本嗎？",
		  "New client version has been updated. Move to Google play for update?",
		  "新的版本已上線，要立即移動到Google Play更新最新版本嗎？"
	  };
	  public static string[] Ready = {
		  "준비중입니다.",
		  "遊戲準備中。",
		  "Preparing.",
		  "遊戲準備中。"
	  };
	  public static string[] NetworkError = {
		  "네트워크 상태가 좋지 않아 \\n업데이트를 진행 할 수 없습니다.\\n잠시 후 다시 시도해주시기 바랍니다.",
		  "網路連線狀態不穩 \\n無法進行更新。\\n很稍候再試。",
		  "Update unavailable \\n due to unstable network connection.\\n Please try again later.",
		  "網路連線狀態不穩 \\n無法進行更新。\\n很稍候再試。"
	  };  
	  public static string[] ConnectedChatServer = {
		  "#ff0000#채팅 서버와 연결되었습니다.",
		  "#ff0000#已連上聊天系統。",
		  "#ff0000#Connected to chat server.",
		  "#ff0000#已連上聊天系統。"
	  };
	  public static string[] DisconnectedChatServer = {
		  "#ff0000#채팅 서버와 연결이 끊겼습니다.",
		  "#ff0000#聊天系統斷線。",
		  "#ff0000#Connection lost with chat server.",
		  "#ff0000#聊天系統斷線。"
	  };

	  /// <summary>
	  /// {0} and {1} each follow a color tag, and a plain colon separates them.
	  /// </summary>
	  public const string GeneralChat = "#F2CB61#{0} : #ffffff#{1}";
	  /// <summary>
	  /// {0} is wrapped in #$ markers so that GetGuildName and RemoveGuildName can split it back
	  /// out; {1} and {2} follow in green.
	  /// </summary>
	  public const string GuildChat = "#${0}#$#00FF00#{1} : {2}";
}

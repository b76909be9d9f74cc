/*
 * Loads the user's notes from the game server in pages of 15 and stops asking once 45 notes are
 * stored. Request clears the stored notes, then either connects first or, when the caller is
 * already connected, sends straight away. Only the first case opens the indicator and disconnects
 * at the end. The saved callback fires once paging stops.
 */
using Network;
using SharedEngine.Network;
using Shared.Helper;
using SharedEngine.UI;

public class NoteInfo
{
    private static PacketCallback s_doneCallback;
    private static bool s_isConnected;

    public static void Request(PacketCallback callback, bool isConnected)
    {
        s_doneCallback = callback;
        s_isConnected = isConnected;
        SingleTon<UserData>.Instance.Note.Clear(false);

        if (false == s_isConnected)
        {
            UIManager.Instance.OpenActivityIndicator();
            MRNetwork.GameServer.Connect(OnReqNoteInfo);
        }
        else
        {
            OnReqNoteInfo(0);
        }
    }

    private static void OnReqNoteInfo(System.UInt32 session)
    {
        MRNetwork.GameServer.RegisterPacketProcessor<PKT_MR_SC_NOTE_INFO>(OnRecvNoteInfo);
        PKT_MR_CS_NOTE_INFO send = new PKT_MR_CS_NOTE_INFO();
        send.index = 0;
        MRNetwork.GameServer.Send(send);
    }

    private static void OnRecvNoteInfo(PKT_MR_SC_NOTE_INFO packet)
    {
        SingleTon<UserData>.Instance.Note.SetDatas(packet.notes);
        int curCount = SingleTon<UserData>.Instance.Note.Count;
        // Another page is requested only when this one was full; for example, counts of 15 and 30
        // request indexes 15 and 30, while a count of 45 or a short page ends paging.
        if (15 == packet.notes.Length && 45 > curCount)
        {
            PKT_MR_CS_NOTE_INFO send = new PKT_MR_CS_NOTE_INFO();
            send.index = (curCount / 15) * 15;
            MRNetwork.GameServer.Send(send);
        }
        else
        {
            if (false == s_isConnected)
            {
                UIManager.Instance.CloseActivityIndicator();
                MRNetwork.GameServer.Disconnect();
            }

            if (null != s_doneCallback)
            {
                s_doneCallback();
                s_doneCallback = null;
            }
        }
    }
}

/*
 * Sends a card deck change as four UID arrays (old and new characters, old and new cardmons) after
 * sid and userKey; no length field precedes any array.
 */
using System;
using System.IO;

public class PKT_MR_CS_REGISTER_CARD_DECK : MRProtocol_CS
{
    /// <summary>
    /// Each property reads and writes its backing array directly, so a caller may replace an array
    /// as well as fill it.
    /// </summary>
    public Int64[] oldCharacaterUID { get { return m_oldCharacterUID; } set { m_oldCharacterUID = value; } }
    public Int64[] oldCardmonUID { get { return m_oldCardmonUID; } set { m_oldCardmonUID = value; } }

    public Int64[] newCharacterUID { get { return m_newCharacterUID; } set { m_newCharacterUID = value; } }
    public Int64[] newCardmonUID { get { return m_newCardmonUID; } set { m_newCardmonUID = value; } }

    /// <summary>
    /// By default there are 9 character slots and 18 cardmon slots for each of old and new, all
    /// zero until set.
    /// </summary>
    public Int64[] m_oldCharacterUID = new Int64[9];
    private Int64[] m_oldCardmonUID = new Int64[18];

    public Int64[] m_newCharacterUID = new Int64[9];
    public Int64[] m_newCardmonUID = new Int64[18];
    public PKT_MR_CS_REGISTER_CARD_DECK() : base(24)
    {
    }

    /// <summary>
    /// Uses the arrays' current lengths; with the default sizes the body is 12 + 8 * (9 + 9 + 18 +
    /// 18) = 444 bytes.
    /// </summary>
    protected override ushort BodySize
    { get { return (ushort)(12 + 8 * oldCharacaterUID.Length + 8 * newCharacterUID.Length + 8 * oldCardmonUID.Length + 8 * newCardmonUID.Length); } }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);

        // The arrays are written as old characters, old cardmons, new characters, new cardmons;
        // BodySize adds them in another order, which only affects the total.
        foreach (var item in m_oldCharacterUID)
            bw.Write(item);
        foreach (var item in m_oldCardmonUID)
            bw.Write(item);
        foreach (var item in m_newCharacterUID)
            bw.Write(item);
        foreach (var item in m_newCardmonUID)
            bw.Write(item);
    }
}

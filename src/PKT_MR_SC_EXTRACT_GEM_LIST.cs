/*
 * Parses a count-prefixed list in which each MR.ExtractGem element reads its own bytes from the
 * shared reader, in sequence.
 */
using System;
using System.IO;

public class PKT_MR_SC_EXTRACT_GEM_LIST : MRProtocol
{
    public MR.ExtractGem[] extractGemList { get; set; }   // 탈착가능보석리스트(34*N)

    public PKT_MR_SC_EXTRACT_GEM_LIST() : base((ushort)MR_PROTOCOL.EXTRACT_GEM_LIST)
    {

    }

    protected override UInt16 BodySize
    {
        get
        {
            return 0;
        }
    }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();

        // The count is one byte, so there are at most 255 entries; a count of 0 gives an empty
        // array, not null.
        byte listCount = br.ReadByte();
        extractGemList = new MR.ExtractGem[listCount];
        for (int i = 0; i < listCount; i++)
        {
            extractGemList[i] = new MR.ExtractGem();
            extractGemList[i].FromStream(br);
        }
    }
}

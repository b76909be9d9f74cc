/*
 * Reads a reply of sid, an Int16 count, and then that many MR.EnchantedGemInfo records, each
 * parsed in stream order by its own FromStream.
 */
using System;
using System.IO;

public class PKT_MR_SC_ENCHANTED_GEM_INFO : MRProtocol
{
    public MR.EnchantedGemInfo[] enchantedGemInfo { get; set; }

    public PKT_MR_SC_ENCHANTED_GEM_INFO() : base((ushort)MR_PROTOCOL.ENCHANTED_GEM_INFO)
    {
    }

    protected override ushort BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();

        // A count of 0 yields an empty array, and a negative count makes the array allocation
        // throw.
        Int16 num = br.ReadInt16();
        enchantedGemInfo = new MR.EnchantedGemInfo[num];
        for (int i = 0; i < num; i++)
        {
            enchantedGemInfo[i] = new MR.EnchantedGemInfo();
            enchantedGemInfo[i].FromStream(br);
        }
    }
}

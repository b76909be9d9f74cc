/*
 * Reads the composition list: sid, a one-byte count, then that many MR.Composition entries, each
 * filled from the same reader in turn.
 */
using System.IO;

public class PKT_MR_SC_COMPOSITION_LIST : MRProtocol
{
    public MR.Composition[] compositionInfoList { get; set; }
    public PKT_MR_SC_COMPOSITION_LIST() : base(18)
    {
    }
    /// <summary>
    /// With three entries this is 5 + 3 * MR.Composition.Size.
    /// </summary>
    protected override ushort BodySize
    { get { return (ushort)(4 + 1 + compositionInfoList.Length * MR.Composition.Size); } }
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        byte compositionCount = br.ReadByte();
        compositionInfoList = new MR.Composition[compositionCount];
        // Each FromStream must consume exactly its own entry's bytes, or every later entry is read
        // from the wrong offset.
        for (int i = 0; i < compositionCount; ++i)
        {
            compositionInfoList[i] = new MR.Composition();
            compositionInfoList[i].FromStream(br);
        }
    }
}

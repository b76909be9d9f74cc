using System.Text;
using Shared.Data;
using Xunit;

public class SharedDataTests
{
    [Fact]
    public void TableSerializerReadsStringTableFromXml()
    {
        string xml = "<StringTable><Strings>"
            + "<String ID=\"7\" Name=\"greet\" Korean=\"hello {0}\" Parameter1=\"who\" KoreanFontSize=\"20\" />"
            + "</Strings></StringTable>";
        // The string's Parameter1 names "who"; registering it to "hero" first is what turns "hello
        // {0}" into "hello hero".
        StringMap.RegisterString("who", "hero");

        TableSerializer.Derialize<StringTable>(Encoding.UTF8.GetBytes(xml));

        string text;
        int font, size;
        Assert.NotNull(StringTable.GetProperty(7, out text, out font, out size));
        Assert.Equal("hello hero", text);
        Assert.Equal(20, size);
        // An ID with no row gives null and still sets the text, to an empty string.
        Assert.Null(StringTable.GetProperty(8, out text, out font, out size));
        Assert.Equal("", text);
    }

    [Fact]
    public void CryptoValueKeepsItsValueAndReportsAChangedCopy()
    {
        int alarms = 0;
        // The checker is static, so it stays set after this test.
        CryptoValue.s_checker = () => alarms++;
        var gold = new CryptoInt(1500);
        gold.Data = 2400;
        Assert.Equal(2400, gold.Data);
        Assert.Equal(0, alarms);

        // Flipping one stored byte leaves the value unreadable; the next read must raise the
        // checker exactly once.
        gold.CryptoStream[0] ^= 0xFF;
        int unused = gold.Data;
        Assert.Equal(1, alarms);
    }

    [Fact]
    public void GameTablesLoadTheirRowsFromXml()
    {
        TableSerializer.Derialize<SkillTable>(Encoding.UTF8.GetBytes(
            "<SkillTable><Skills><Skill ID=\"11\" Name=\"ArrowRain\" CoolTime=\"2.5\" Parameter1=\"7\" /></Skills></SkillTable>"));
        // BuffTable lives in another namespace and is looked up by name, not ID.
        TableSerializer.Derialize<SharedEngine.Tables.BuffTable>(Encoding.UTF8.GetBytes(
            "<BuffTable><Buffs><Buff ID=\"3\" Name=\"AttackUp\" /></Buffs></BuffTable>"));

        SkillProperty skill = SkillTable.GetProperty(11);
        Assert.Equal("ArrowRain", skill.name);
        Assert.Equal(2.5f, skill.coolTime);
        Assert.Equal(7, skill.parameters[0]);
        Assert.Equal(3, SharedEngine.Tables.BuffTable.GetProperty("AttackUp").id);
    }
}

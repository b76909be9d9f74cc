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
        StringMap.RegisterString("who", "hero");

        TableSerializer.Derialize<StringTable>(Encoding.UTF8.GetBytes(xml));

        string text;
        int font, size;
        Assert.NotNull(StringTable.GetProperty(7, out text, out font, out size));
        Assert.Equal("hello hero", text);
        Assert.Equal(20, size);
        Assert.Null(StringTable.GetProperty(8, out text, out font, out size));
        Assert.Equal("", text);
    }

    [Fact]
    public void CryptoValueKeepsItsValueAndReportsAChangedCopy()
    {
        int alarms = 0;
        CryptoValue.s_checker = () => alarms++;
        var gold = new CryptoInt(1500);
        gold.Data = 2400;
        Assert.Equal(2400, gold.Data);
        Assert.Equal(0, alarms);

        gold.CryptoStream[0] ^= 0xFF;
        int unused = gold.Data;
        Assert.Equal(1, alarms);
    }
}

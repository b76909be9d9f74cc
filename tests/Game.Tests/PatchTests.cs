using System;
using System.IO;
using Xunit;

/// <summary>
/// The shipped game's patch: the start's own program with --shipped (m_isAllAssetIncluded off),
/// against the CDN stand-in, on a phone of its own.
/// </summary>
public class PatchTests
{
    /// <summary>Runs the start as shipped with the CDN stand-in's settings and the commands; its standard output.</summary>
    static string RunShipped(string phone, string commands, params string[] cdnSettings)
    {
        string[] arguments = new string[cdnSettings.Length + 1];
        arguments[0] = "--shipped";
        cdnSettings.CopyTo(arguments, 1);
        return TheStart.Run(phone, commands, arguments);
    }

    static string NewPhone()
    {
        return TheStart.NewPhone();
    }

    [Fact]
    public void TheFirstStartDownloadsTheArchivesAndOpensTheTitleFromThemTheSecondDownloadsNothing()
    {
        string phone = NewPhone();
        try
        {
            string data = Path.Combine(phone, "UnityEngineStandIn", "Data");
            string first = RunShipped(phone, "wait 300;show");

            foreach (string archive in new[] { "Table", "UI", "Image" })
            {
                Assert.Contains("/Android/1/" + archive + ".zip: 200 OK", first);
                Assert.True(File.Exists(Path.Combine(data, "AssetBundle", archive + ".unity3d")));
                Assert.Contains("Name=\"" + archive + "\"", File.ReadAllText(Path.Combine(data, "version.xml")));
            }
            // With a bundle open, AssetArchive reads the bundle alone (outside the editor): the
            // title and its elements come from UI.unity3d, the strings from Table.unity3d.
            Assert.Contains("[TitleFrame]\n  LoginButton [tap]", first);
            Assert.DoesNotContain("doesn't constains", first);

            string second = RunShipped(phone, "wait 300;show");
            Assert.Contains("version.xml: 200 OK", second);
            Assert.DoesNotContain(".zip:", second);
            Assert.Contains("[TitleFrame]\n  LoginButton [tap]", second);
        }
        finally
        {
            Directory.Delete(phone, true);
        }
    }

    [Fact]
    public void AMaintenanceMessageStopsTheStart()
    {
        string phone = NewPhone();
        try
        {
            string output = RunShipped(phone, "wait 300;show;tap OK", "--maintenance", "Back at six.");

            Assert.Contains("Message \"Back at six.\"", output);
            Assert.Contains("(the game quit)", output);
            Assert.DoesNotContain(".zip:", output);
            Assert.DoesNotContain("[TitleFrame]", output);
        }
        finally
        {
            Directory.Delete(phone, true);
        }
    }
}

/*
 * Exercises InnerSettingsParser in both directions. GetNodeValue, GetNodeValueAsList and
 * GetNodeValueAsDictionary walk a shared SettingsNode tree by path. GetNodeFromObject turns an
 * object into a node, and GetNodeValueAsObject rebuilds it. The round trips cover nested objects,
 * nullable fields, constructor-rebuilt properties, derived types, nested collections, relative and
 * null Uris, and certificates. They must end with no errors logged.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Lorvalor.Platform.Configuration.Parser;
using Lorvalor.Platform.Configuration.Types;
using Lorvalor.Platform.Configuration.Types.Settings;
using Lorvalor.Platform.Configuration.Types.Templates;
using Xunit;

namespace Lorvalor.Platform.Configuration.Tests
{
    public class InnerSettingsParserTests
    {
        private const string CERTIFICATE = "MIIBjTCCATOgAwIBAgIUXaNiRANkGFsclG5dUEu5sMc0nuYwCgYIKoZIzj0EAwIwHDEaMBgGA1UEAwwRcGxheWVyLmxvY2FsLnRlc3QwHhcNMjYxMjEzMjAwMDExWhcNMzYxMjEwMjAwMDExWjAcMRowGAYDVQQDDBFwbGF5ZXIubG9jYWwudGVzdDBZMBMGByqGSM49AgEGCCqGSM49AwEHA0IABBVFp6ESE2dkPZ3EV9wggMEi/yEq5Hkpowx+ZTIXNki86oJe7ketEDlHXXjsIO1jhjfzPGtEQf1DIfndCT26Vh6jUzBRMB0GA1UdDgQWBBRnAk/906a6oCiUjZ79bd4QdbYx0zAfBgNVHSMEGDAWgBRnAk/906a6oCiUjZ79bd4QdbYx0zAPBgNVHRMBAf8EBTADAQH/MAoGCCqGSM49BAMCA0gAMEUCIEB9aNiHNeYCDFhtud4OuE5WHsSscEXOHTlSu8OANq9JAiEA58sZRmJFGlTlhYCaqlBbI7scBmB8Z2EXu2pJDxpSVYo=";

        /// <summary>
        /// Shared tree read by the path tests. "File.txt" has a dot in its name so the
        /// separator-precedence case can be checked. Codes and Map are built with the parser's own
        /// list and dictionary helpers, so the readers see the shape those helpers produce.
        /// </summary>
        private static readonly SettingsNode TREE = new SettingsNode("Settings", new List<SettingsNode>
        {
            new SettingsNode("Player", new List<SettingsNode>
            {
                new SettingsNode("Volume", "70"),
                new SettingsNode("File.txt", "intro.mp4"),
                new SettingsNode("Screen", new List<SettingsNode> { new SettingsNode("Name", "display1") }),
            }),
            InnerSettingsParser.GetNodeFromList("Codes", new List<string> { "a", "b" }),
            InnerSettingsParser.GetNodeFromDictionary("Map", new Dictionary<string, string> { { "x", "1" }, { "y", "2" } }),
        });

        [Fact]
        public void GetNodeValue_FollowsPathsWithEachSeparator()
        {
            // The same three-level path is written with each separator the parser accepts. Every
            // form must reach the same leaf.
            Assert.Equal("display1", InnerSettingsParser.GetNodeValue(TREE, @"Player\Screen\Name"));
            Assert.Equal("display1", InnerSettingsParser.GetNodeValue(TREE, "Player->Screen->Name"));
            Assert.Equal("display1", InnerSettingsParser.GetNodeValue(TREE, "Player>>Screen>>Name"));
            Assert.Equal("70", InnerSettingsParser.GetNodeValue(TREE, "Player>Volume"));
            Assert.Equal("70", InnerSettingsParser.GetNodeValue(TREE, "Player.Volume"));
            // The first separator in list order wins, so "/" splits and "." stays in the name.
            Assert.Equal("intro.mp4", InnerSettingsParser.GetNodeValue(TREE, "Player/File.txt"));
            // A path that stops partway gives nothing, not the last node found.
            Assert.Equal(string.Empty, InnerSettingsParser.GetNodeValue(TREE, "Player/Missing/Name"));
        }

        [Fact]
        public void GetNodeValueAsListAndDictionary_ReadOnlyNodesOfTheirShape()
        {
            // Each reader only answers for a node of its own shape. Player is a plain parent node,
            // so reading it as a list gives null. Codes is a list, so reading it as a dictionary
            // gives null. A missing path also gives null rather than an empty collection.
            Assert.Equal(new List<string> { "a", "b" }, InnerSettingsParser.GetNodeValueAsList(TREE, "Codes"));
            Assert.Null(InnerSettingsParser.GetNodeValueAsList(TREE, "Player"));
            Assert.Equal(new Dictionary<string, string> { { "x", "1" }, { "y", "2" } }, InnerSettingsParser.GetNodeValueAsDictionary(TREE, "Map"));
            Assert.Null(InnerSettingsParser.GetNodeValueAsDictionary(TREE, "Codes"));
            Assert.Null(InnerSettingsParser.GetNodeValueAsList(TREE, "Nothing"));
        }

        [Fact]
        public void GetNodeFromObject_IsRebuiltByGetNodeValueAsObject()
        {
            var logger = new TestLogger();
            // Nested object with a null End: a weekly repeat starting at 22:00, three repeats, and
            // eight hours per run.
            var run = new RunDefinition(new RepeatDefinition(new DateTime(2026, 12, 14, 22, 0, 0), null, TimeSpan.FromDays(7), 3), TimeSpan.FromHours(8));

            // Round trip: the object becomes a "Run" node and is rebuilt from that node without
            // any file or text in between.
            var back = InnerSettingsParser.GetNodeValueAsObject<RunDefinition>(InnerSettingsParser.GetNodeFromObject("Run", run), null, logger);

            Assert.Equal(TimeSpan.FromHours(8), back.Duration);
            Assert.Equal(new DateTime(2026, 12, 14, 22, 0, 0), back.RepeatSettings.Start);
            // A null member must come back as null, not as a default DateTime.
            Assert.Null(back.RepeatSettings.End);
            Assert.Equal(TimeSpan.FromDays(7), back.RepeatSettings.Interval);
            Assert.Equal(3, back.RepeatSettings.RepeatCount);

            // Properties marked InnerSystemProperty are left out and rebuilt by the constructor.
            var colorNode = InnerSettingsParser.GetNodeFromObject("Color", new ColorSettings(1, 2, 3, 4));
            Assert.DoesNotContain(colorNode.Children, c => c.Name == "Color");
            // The test shows the constructor order is red, green, blue, alpha. ColorSettings(1, 2,
            // 3, 4) must rebuild Color as FromArgb(4, 1, 2, 3), that is A=4, R=1, G=2, B=3.
            Assert.Equal(System.Windows.Media.Color.FromArgb(4, 1, 2, 3), InnerSettingsParser.GetNodeValueAsObject<ColorSettings>(colorNode, null, logger).Color);

            // A value of a derived type, here one from another assembly, records its type name and
            // comes back as that type.
            var brushNode = InnerSettingsParser.GetNodeFromObject("Background", new SettingsTreeTranslatorTests.TickerBrushSettings("bg", 0.5), typeof(BrushSettings));
            // The value is asked for as the base BrushSettings. The cast only succeeds if the
            // recorded type name was used to build the derived class.
            var brush = (SettingsTreeTranslatorTests.TickerBrushSettings)InnerSettingsParser.GetNodeValueAsObject<BrushSettings>(brushNode, null, logger);
            Assert.Equal("bg", brush.ModuleName);
            Assert.Equal(0.5, brush.Transparency);

            // The empty list under "b" must come back as an empty list, not null and not dropped.
            var limits = new Dictionary<string, List<int>> { { "a", new List<int> { 1, 2 } }, { "b", new List<int>() } };
            Assert.Equal(limits, InnerSettingsParser.GetNodeValueAsObject<Dictionary<string, List<int>>>(InnerSettingsParser.GetNodeFromObject("Limits", limits), null, logger));

            // A null or relative Uri and a certificate come back as they were.
            var uris = new List<Uri> { new Uri("media/intro.mp4", UriKind.Relative), null };
            // A null element must keep its place in the list, and the relative Uri must not be
            // made absolute.
            Assert.Equal(uris, InnerSettingsParser.GetNodeValueAsObject<List<Uri>>(InnerSettingsParser.GetNodeFromObject("Uris", uris), null, logger));
            var certificate = new X509Certificate(Convert.FromBase64String(CERTIFICATE));
            // Compared by raw certificate bytes, so the whole encoded certificate must survive the
            // round trip.
            Assert.Equal(certificate.GetRawCertData(), InnerSettingsParser.GetNodeValueAsObject<X509Certificate>(InnerSettingsParser.GetNodeFromObject("Certificate", certificate), null, logger).GetRawCertData());
            // Every round trip above shares one logger, so a problem in any of them fails here.
            Assert.Empty(logger.Errors);
        }
    }
}

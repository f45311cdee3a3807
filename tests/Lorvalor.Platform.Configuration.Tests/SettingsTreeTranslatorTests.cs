/*
 * Checks SettingsTreeTranslator in both directions. ReflectSettingsToTree turns a settings object
 * into a node tree, and ParseTreeToSettings<T> rebuilds the object from that tree through its
 * constructor. KioskSettings has only get-only properties set by the constructor. It mixes
 * scalars, a null nullable, collections, a nested object and a base-typed property that holds a
 * derived brush. Attribute lists passed to either method decide which properties are left out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Lorvalor.Platform.Configuration.Parser;
using Lorvalor.Platform.Configuration.Types.Log;
using Lorvalor.Platform.Configuration.Types.Settings;
using Lorvalor.Platform.Configuration.Types.Templates;
using Xunit;

namespace Lorvalor.Platform.Configuration.Tests
{
    public class SettingsTreeTranslatorTests
    {
        /// <summary>
        /// Every property is get-only and set only in the constructor, so parsing must rebuild it
        /// through the constructor. Muted carries Browsable(false) for the exclusion test.
        /// </summary>
        public sealed class KioskSettings : MainSettingsAncestor
        {
            public KioskSettings(string name, int volume, bool muted, DateTime created, Uri server, TimeSpan? timeout, List<string> tags, Dictionary<string, double> levels, LogParams log, BrushSettings background)
            {
                Name = name;
                Volume = volume;
                Muted = muted;
                Created = created;
                Server = server;
                Timeout = timeout;
                Tags = tags;
                Levels = levels;
                Log = log;
                Background = background;
            }

            public string Name { get; }
            public int Volume { get; }
            [Browsable(false)]
            public bool Muted { get; }
            public DateTime Created { get; }
            public Uri Server { get; }
            public TimeSpan? Timeout { get; }
            public List<string> Tags { get; }
            public Dictionary<string, double> Levels { get; }
            public LogParams Log { get; }
            public BrushSettings Background { get; }
        }

        /// <summary>
        /// A brush kind that the player, not this library, defines.
        /// </summary>
        public sealed class TickerBrushSettings : ModuleBrushSettings
        {
            public TickerBrushSettings(string moduleName, double transparency) : base(moduleName, transparency)
            {
            }
        }

        [Fact]
        public void ReflectSettingsToTree_IsParsedBackToTheSameSettings()
        {
            // Timeout is null, and Background holds a TickerBrushSettings behind the BrushSettings
            // property.
            var settings = new KioskSettings("kiosk-7", 70, true, new DateTime(2026, 12, 1, 10, 0, 0), new Uri("https://cms.local.test/"), null,
                new List<string> { "lobby", "ad" }, new Dictionary<string, double> { { "night", 0.25 } }, new LogParams("proof", "k1", 15), new TickerBrushSettings("bg", 0.5));

            // Written under a culture with a decimal comma, read under the test's own.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var tree = SettingsTreeTranslator.ReflectSettingsToTree(settings);
            // Restored before parsing, so reading happens under the original culture.
            CultureInfo.CurrentCulture = culture;
            var back = SettingsTreeTranslator.ParseTreeToSettings<KioskSettings>(tree, new TestLogger());

            // Background holds a subclass of its declared type, so its node is marked as an
            // inherited object.
            Assert.Equal(SettingsConstructionNode.Type.InheritedObject, tree.Children.Find(c => c.Name == "Background").NodeType);
            Assert.Equal(new object[] { "kiosk-7", 70, true, settings.Created, settings.Server, null }, new object[] { back.Name, back.Volume, back.Muted, back.Created, back.Server, back.Timeout });
            Assert.Equal(settings.Tags, back.Tags);
            Assert.Equal(settings.Levels, back.Levels);
            Assert.Equal(new object[] { "proof", "k1", 15 }, new object[] { back.Log.Type, back.Log.ApiKey, back.Log.Frequency });
            // The cast only succeeds if the derived brush class was rebuilt.
            Assert.Equal("bg", ((TickerBrushSettings)back.Background).ModuleName);
        }

        [Fact]
        public void ExcludedAttributes_AreLeftOutOfTreeAndSettings()
        {
            // The reference-type properties are null. Only the scalars matter here.
            var settings = new KioskSettings("kiosk-7", 70, true, new DateTime(2026, 12, 1, 10, 0, 0), null, null, null, null, null, null);
            var without = new List<Attribute> { new BrowsableAttribute(false) };

            // With Browsable(false) in the third argument, the Muted property gets no node.
            Assert.DoesNotContain(SettingsTreeTranslator.ReflectSettingsToTree(settings, new List<Attribute>(), without).Children, c => c.Name == "Muted");
            // The tree is built without exclusions, so it holds Muted = true. Excluding it while
            // parsing leaves Muted at false.
            var back = SettingsTreeTranslator.ParseTreeToSettings<KioskSettings>(SettingsTreeTranslator.ReflectSettingsToTree(settings), new List<Attribute>(), without, new TestLogger());
            Assert.Equal(new object[] { "kiosk-7", 70, false }, new object[] { back.Name, back.Volume, back.Muted });
        }
    }
}

/*
 * Checks ContentSettingsJsonParser against the shared ContentSettings.json data file: a full parse
 * of every section with its three reported bad items, value equality of the parsed objects, an
 * override section wrapped beside main, content switches turned into a timed playlist, reading of
 * the info block, stretch names, and round trips through Compose and ComposeUSBConfig. Each test
 * builds its own parser with a null argument. Several tests edit or wrap the JSON with
 * Newtonsoft's JObject at run time instead of keeping more data files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Lorvalor.Platform.Configuration.Enums;
using Lorvalor.Platform.Configuration.Interfaces;
using Lorvalor.Platform.Configuration.Parser;
using Lorvalor.Platform.Configuration.Settings;
using Lorvalor.Platform.Configuration.Types;
using Lorvalor.Platform.Configuration.Types.Behavior;
using Lorvalor.Platform.Configuration.Types.Content;
using Lorvalor.Platform.Configuration.Types.Schedule;
using Lorvalor.Platform.Configuration.Types.Settings;
using Lorvalor.Platform.Configuration.Types.Templates;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Lorvalor.Platform.Configuration.Tests
{
    public class ContentSettingsJsonParserTests
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the file is read before
        /// TestEnvironment.Ensure; xUnit makes a new instance for each test, so each test reads it
        /// afresh.
        /// </summary>
        private readonly string _source = TestEnvironment.ReadDataFile("ContentSettings.json");

        public ContentSettingsJsonParserTests()
        {
            TestEnvironment.Ensure();
        }

        /// <summary>
        /// Single throws when no screen, or more than one, has that id, and the cast throws when
        /// the screen's content is of another type.
        /// </summary>
        private static TContent Screen<TContent>(ContentSettings settings, string displayId)
        {
            return (TContent)settings.VisualController.AppLayout.Single(kv => kv.Key.Id == displayId).Value;
        }

        [Fact]
        public void Parse_ContentSettingsFile_BuildsEverySectionAndReportsBadItems()
        {
            var parser = new ContentSettingsJsonParser(null);
            var result = parser.Parse(_source);
            var settings = result.Settings;

            // OK stays true although three errors are reported, so bad items are collected without
            // failing the whole parse.
            Assert.True(result.Result.OK);
            Assert.Equal(3, result.Result.Errors.Count);
            // Messages are matched by fragments of the library's exact wording, so rewording a
            // message breaks these asserts.
            Assert.Contains(result.Result.Errors, e => e.Message.Contains("Medium m3") && e.Message.Contains("url"));
            Assert.Contains(result.Result.Errors, e => e.Message.Contains("media modul neobsahuje uzly: type"));
            Assert.Contains(result.Result.Errors, e => e.Message.Contains("neznamy typ task modulu: reboot"));
            Assert.Equal("Main Lobby", settings.Info.Location);

            // Media: a url without a scheme gets http, percentages become fractions, params are
            // URL-decoded and nested; a stream needs no url.
            Assert.Equal(new[] { "m1", "m2", "s1" }, settings.MediaList.Select(m => m.Id));
            var intro = settings.MediaList[0];
            Assert.Equal(new Uri("http://cdn.example.test/intro.mp4"), intro.UriPath);
            Assert.Equal(Stretch.Fill, intro.Stretch);
            Assert.Equal(0.25, intro.Transparency);
            Assert.Equal(0.8, intro.Volume);
            Assert.Equal("Hello World", intro.Parameters.GetAsString("caption"));
            // The array parameter comes back as object[] holding a long, so an int 1 in the
            // expected array would not compare equal.
            Assert.Equal(new object[] { 1L, "a+b" }, (object[])intro.Parameters["sizes"]);
            Assert.Equal("v", intro.Parameters.GetSubParameters("nested").GetAsString("k"));
            // 12.5 seconds shows that default lengths keep fractions of a second.
            Assert.Equal(TimeSpan.FromSeconds(12.5), settings.MediaList[1].DefaultLength.TimeLength);
            Assert.Null(settings.MediaList[2].UriPath);

            // Media modules, with the background image module appended.
            Assert.Equal(new[] { "mainPlayer", "ticker", "side", "backgroundModule_m2" }, settings.Media.Select(m => m.Id));
            // The casts fix the content types: mainPlayer must hold a sequence playlist and ticker
            // a dynamic one, and a different type makes the cast throw InvalidCastException.
            var main = (SequencePlaylistSettings<MediumSettings>)settings.Media[0].Content;
            // Cut and Volume are compared through ToString with the current culture, so under a
            // culture with a comma decimal separator 0.9 prints as 0,9 and the assert fails.
            Assert.Equal(new[] { "p1", "all", "3", "0.9" }, new[] { main.Id, main.Scope, main.Cut.ToString(), main.Volume.ToString() });
            var track = (SimpleContentSettings<MediumSettings>)main.Sequence[0];
            Assert.Equal("m1", track.Id);
            // PlayLength is compared by value, so both the end type and the 30 seconds must match.
            Assert.Equal(new PlayLength(PlayLength.ContentEndedType.FirstOccured, TimeSpan.FromSeconds(30)), track.Length);
            Assert.Equal(0.5, track.Volume);
            // The days are compared in the order AffectedDays gives them, Sunday before Saturday,
            // so reordering that list fails the test.
            Assert.Equal(new List<WeekDay> { WeekDay.Sunday, WeekDay.Saturday }, track.MediaPlan.Single().IntervalDefinition.AffectedDays.ToList());
            Assert.Equal(TimeSpan.FromHours(1), track.MediaPlan.Single().EventLength);
            Assert.Equal(new[] { "proof", "k1", "15" }, new[] { settings.LogParams.Type, settings.LogParams.ApiKey, settings.LogParams.Frequency.ToString() });

            var dynamic = (DynamicPlaylistSettings<MediumSettings>)settings.Media[1].Content;
            Assert.Equal(new[] { "ad" }, dynamic.ExclusiveTags);
            var dynamicTrack = dynamic.PlaylistContent.Single();
            // Repeat must be a long and Priority an int, because boxed values of different numeric
            // types do not compare equal inside object arrays.
            Assert.Equal(new object[] { 60L, 2, TimeSpan.FromSeconds(5) }, new object[] { dynamicTrack.Repeat, dynamicTrack.Priority, dynamicTrack.IntervalLength });
            Assert.IsType<ShufflePlaylistSettings<MediumSettings>>(settings.Media[2].Content);
            // The appended fourth module plays only m2.
            Assert.Equal(new[] { "m2" }, settings.Media[3].Content.UsedContent.Select(m => m.Id));

            // Layouts: background colour, border colour and width, opacity as transparency, and a
            // background image played by its own module.
            var mainLayout = Screen<TemplateSettings<MediaModuleSettings>>(settings, "display1");
            // The display1 background is a module brush naming the appended module, which ties the
            // layout to the media module listed above.
            Assert.Equal("backgroundModule_m2", ((ModuleBrushSettings)mainLayout.Background).ModuleName);
            var region = mainLayout.Regions[0];
            Assert.Equal(2, region.Borders.Left.Thickness);
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), ((SolidColorBrushSettings)region.Borders.BorderBrush).Color.Color);
            // Compared to 10 decimal places, since a transparency derived from an opacity by
            // double arithmetic need not be exactly 0.2; 1 - 0.8, for example, gives
            // 0.19999999999999996.
            Assert.Equal(0.2, region.Transparency, 10);
            Assert.Equal("mainPlayer", region.Content.Id);
            var sideLayout = Screen<TemplateSettings<MediaModuleSettings>>(settings, "display2");
            // Alpha 0x80 shows that the colour string's alpha channel is kept rather than forced
            // to opaque.
            Assert.Equal(Color.FromArgb(0x80, 255, 0, 0), ((SolidColorBrushSettings)sideLayout.Background).Color.Color);
            // Primary is a nullable bool; in layout order display1 is primary and display2 is not.
            Assert.Equal(new bool?[] { true, false }, settings.VisualController.AppLayout.Keys.Select(k => k.Primary));

            // Task module: daysOfWeek 5 is Monday and Wednesday, 22:00 to 06:00 runs over midnight.
            var shutdown = settings.Tasks.Single();
            Assert.Equal("Task.Shutdown", shutdown.Type);
            Assert.Equal(TaskSettings.OutDatedRunCall.Last, shutdown.OutdatedRun);
            // Start.Value throws if a run has no start, so every run must carry one.
            Assert.Equal(new List<DayOfWeek> { DayOfWeek.Monday, DayOfWeek.Wednesday }, shutdown.TimeTable.Select(r => r.RepeatSettings.Start.Value.DayOfWeek));
            // 32 h traces as Monday 22:00 to Wednesday 06:00, and 104 h as Wednesday 22:00 to the
            // next Monday 06:00, so each run ends at 06:00 on the next listed day, not on the
            // morning after it starts.
            Assert.Equal(new TimeSpan?[] { TimeSpan.FromHours(32), TimeSpan.FromHours(104) }, shutdown.TimeTable.Select(r => r.Duration));
            Assert.All(shutdown.TimeTable, r => Assert.Equal(TimeSpan.FromDays(7), r.RepeatSettings.Interval));

            // Visual controller.
            var controller = settings.VisualController;
            // GlobalVolume must be the double 0.6 and PauseOnLostFocus a bool for the boxed
            // comparison to pass.
            Assert.Equal(new object[] { "vc1", 0.6, true, "engine=fast" }, new object[] { controller.Id, controller.GlobalVolume, controller.PauseOnLostFocus, controller.SuperEngineSettings });
            Assert.Equal(TimeSpan.FromSeconds(30), controller.AppIdleBehaviour.IdleTime);
            var behavior = settings.Behavior.Single();
            // Condition and Action are checked only through their ToString text, which joins the
            // parts with single spaces.
            Assert.Equal("Barcode 123", behavior.Condition.ToString());
            Assert.Equal("display1 ContentChange p2", behavior.Action.ToString());

            Assert.Equal("root.display2.primary", settings.ContentTasks.Single().Target);

            // A second parse on the same parser builds the same background module again.
            Assert.Equal(settings.Media.Select(m => m.Id), parser.Parse(_source).Settings.Media.Select(m => m.Id));
        }

        [Fact]
        public void ParsedSettings_CompareByValue()
        {
            // Two separate parsers build two object graphs, so the equality below cannot rest on
            // both coming from one parse.
            var first = new ContentSettingsJsonParser(null).Parse(_source).Settings;
            var second = new ContentSettingsJsonParser(null).Parse(_source).Settings;

            // Media with equal parameters in separate bags are equal and hash alike.
            Assert.Equal(first.MediaList[0], second.MediaList[0]);
            // Equal hashes are needed as well, or equal media would fall into different buckets of
            // a dictionary or hash set.
            Assert.Equal(first.MediaList[0].GetHashCode(), second.MediaList[0].GetHashCode());

            // Playlists compared through the content interface also compare their children.
            var main = (SequencePlaylistSettings<MediumSettings>)first.Media[0].Content;
            // Same as main in every argument except the sequence, which is cut to its first item.
            var shorter = new SequencePlaylistSettings<MediumSettings>(main.Id, main.Name, main.Fading, main.Sequence.Take(1).ToList(), main.Tags, main.MediaPlan, main.StaticContent, main.Length, main.Transparency, main.Volume, main.Scope, main.Cut);
            // The cast calls the interface's Equals instead of object.Equals.
            Assert.False(((IEquatable<IContentStructureSettings<MediumSettings>>)main).Equals(shorter));

            // Brushes of one kind compare their colour or module, not only the transparency.
            Assert.Equal<BrushSettings>(new SolidColorBrushSettings(255, 0, 0), new SolidColorBrushSettings(255, 0, 0));
            Assert.NotEqual<BrushSettings>(new SolidColorBrushSettings(255, 0, 0), new SolidColorBrushSettings(0, 0, 255));
            Assert.NotEqual<BrushSettings>(new ModuleBrushSettings("bg"), new ModuleBrushSettings("ticker"));

            // On equal priority the later start wins, and on the same start the earlier end.
            var start = new DateTime(2026, 12, 14, 10, 0, 0);
            var shortTask = new ContentTaskSettings(start, start.AddHours(1), 1, "root.display1.primary", main);
            var longTask = new ContentTaskSettings(start, start.AddHours(2), 1, "root.display1.primary", main);
            // Same start and priority: the task ending after one hour beats the one ending after
            // two.
            Assert.True(shortTask.HasHigherPriority(longTask));
            Assert.False(longTask.HasHigherPriority(shortTask));
            // The other task starts 5 minutes later, so it wins and shortTask is not higher.
            Assert.False(shortTask.HasHigherPriority(new ContentTaskSettings(start.AddMinutes(5), start.AddHours(1), 1, "root.display1.primary", main)));
        }

        [Fact]
        public void Parse_OverrideSection_IsParsedBesideMainAndKeepsControllerSettingsWithoutScreens()
        {
            // The override holds only an info version and a visual controller with no appLayout.
            var overrideJson = new JObject(
                new JProperty("info", new JObject(new JProperty("version", "43"))),
                new JProperty("visualController", new JObject(
                    new JProperty("id", "vc2"),
                    new JProperty("type", "BasicController"),
                    new JProperty("controllerSettings", "engine=slow"))));
            // The file is nested under main with the override beside it; the other tests parse the
            // same file unwrapped.
            var wrapped = new JObject(new JProperty("main", JObject.Parse(_source)), new JProperty("override", overrideJson));

            var result = new ContentSettingsJsonParser(null).Parse(wrapped.ToString());

            Assert.True(result.Result.OK);
            Assert.Equal("vc1", result.Settings.VisualController.Id);
            var overwrite = result.SettingsOverWrite.VisualController;
            Assert.Equal("43", result.SettingsOverWrite.Info.Version);
            Assert.Equal("vc2", overwrite.Id);
            Assert.Equal("engine=slow", overwrite.SuperEngineSettings);
            // Although the override lists no screens, its controller still gets exactly one layout
            // entry, with content id MainScreenRegion001.
            Assert.Equal("MainScreenRegion001", overwrite.AppLayout.Single().Value.Id);
        }

        [Fact]
        public void Parse_ContentSwitches_BuildTimeSwapPlanContentTasksAndHiddenPlayers()
        {
            var now = DateTime.Now;
            // Start is the current minute with the seconds dropped, plus one hour, so switches
            // built from it lie in the future when parsed.
            var start = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0).AddHours(1);
            // Builds a one-hour content switch from the given start, repeating as given until
            // three days after start, always with priority 1.
            JObject Switch(string name, string target, DateTime from, string repeat, string refType, string refId) => new JObject(
                new JProperty("type", "content"),
                new JProperty("name", name),
                new JProperty("target", target),
                new JProperty("startTime", from),
                new JProperty("endTime", from.AddHours(1)),
                new JProperty("endAction", "none"),
                new JProperty("repeat", repeat),
                new JProperty("endIteration", start.AddDays(3)),
                new JProperty("priority", "1"),
                new JProperty("ref", new JObject(new JProperty("type", refType), new JProperty("id", refId))));
            var json = JObject.Parse(_source);
            // Replaces the task list under commonContent with four switches: kiosk-7 and the daily
            // promo aimed at display1, one aimed at display2, and one aimed at root.hidden.
            json["commonContent"]["task"] = new JArray(
                Switch("kiosk-7", "root.display1.primary", new DateTime(2020, 1, 6), "none", "playlist", "p3"),
                Switch("promo", "root.display1.primary", start, "daily", "media", "m2"),
                Switch("side", "root.display2.primary", start, "none", "media", "m1"),
                Switch("ghost", "root.hidden", start, "none", "media", "m1"));

            var settings = new ContentSettingsJsonParser(null).Parse(json.ToString()).Settings;

            // The device's own switch replaces the default content; the daily promo repeats until
            // endIteration, and the default content fills the gaps and runs on after the last one.
            var plan = (SequencePlaylistSettings<MediumSettings>)settings.Media[0].Content;
            // Trace: p3 until start, m2 from start to start plus 1 h, p3 until start plus 1 day,
            // and so on; daily runs fit at start, plus 1 and plus 2 days before endIteration at
            // plus 3 days, giving three m2 entries, and the last p3 has no end.
            Assert.Equal(new[] { "p3", "m2", "p3", "m2", "p3", "m2", "p3" }, plan.Sequence.Select(c => c.Id));
            Assert.Equal(start, plan.Sequence[0].Length.PreciseEndTime);
            Assert.Equal(start.AddHours(1), plan.Sequence[1].Length.PreciseEndTime);
            Assert.Equal(start.AddDays(1), plan.Sequence[2].Length.PreciseEndTime);
            Assert.Equal(PlayLength.ContentEndedType.Indefinite, plan.Sequence[6].Length.EndType);

            // The display1 switches went into the playlist, so only the display2 and root.hidden
            // switches remain as content tasks, in input order.
            Assert.Equal(new[] { "root.display2.primary", "root.hidden" }, settings.ContentTasks.Select(t => t.Target));
            // ContentTasksComplete also holds the promo's three daily m2 runs, ahead of the two m1
            // tasks.
            Assert.Equal(new[] { "m2", "m2", "m2", "m1", "m1" }, settings.ContentTasksComplete.Select(t => t.Content.Id));

            // Hidden content: every media module gets a hiddenPlayer twin, and every region of
            // mainLayout a zero-height twin that shows it.
            Assert.Equal(new[] { "mainPlayer", "hiddenPlayer", "ticker", "hiddenPlayer", "side", "hiddenPlayer", "backgroundModule_m2" }, settings.Media.Select(m => m.Id));
            // The first hiddenPlayer twin plays m1.
            Assert.Equal("m1", settings.Media[1].Content.Id);
            var mainLayout = Screen<TemplateSettings<MediaModuleSettings>>(settings, "display1");
            // Regions alternate with their twins: the 80 and 20 percent regions keep their heights
            // and each twin gets 0.
            Assert.Equal(new[] { 80.0, 0, 20, 0 }, mainLayout.Regions.Select(r => r.HeightPercent));
            Assert.Equal("hiddenPlayer", mainLayout.Regions[1].Content.Id);
        }

        [Fact]
        public void GetSettingsInfo_ReadsInfoWithOrWithoutUtcOffset()
        {
            var parser = new ContentSettingsJsonParser(null);

            // Created has a +02:00 offset and Updated a Z suffix; both are expected after
            // conversion to the machine's local time.
            var info = parser.GetSettingsInfo("{\"main\": {\"info\": {\"version\": \"7\", \"created\": \"2026-12-01T10:00:00+02:00\", \"updateTimestamp\": \"2026-12-02T08:00:00Z\", \"name\": \"kiosk-7\"}}}");

            Assert.Equal("7", info.Version);
            Assert.Equal("kiosk-7", info.DeviceName);
            Assert.Equal(new DateTimeOffset(2026, 12, 1, 10, 0, 0, TimeSpan.FromHours(2)).LocalDateTime, info.Created);
            Assert.Equal(new DateTime(2026, 12, 2, 8, 0, 0, DateTimeKind.Utc).ToLocalTime(), info.Updated);
            // A document with no main info section gives null instead of throwing.
            Assert.Null(parser.GetSettingsInfo("{\"commonContent\": {}}"));
        }

        [Fact]
        public void GetStretching_IgnoresCaseAndFallsBackToNone()
        {
            Assert.Equal(Stretch.Fill, ContentSettingsJsonParser.GetStretching("fill"));
            Assert.Equal(Stretch.UniformToFill, ContentSettingsJsonParser.GetStretching("UNIFORMTOFILL"));
            // default is not a Stretch name, so like an unknown word or null it falls back to
            // None.
            Assert.Equal(Stretch.None, ContentSettingsJsonParser.GetStretching("default"));
            Assert.Equal(Stretch.None, ContentSettingsJsonParser.GetStretching("sideways"));
            Assert.Equal(Stretch.None, ContentSettingsJsonParser.GetStretching(null));
        }

        [Fact]
        public void ComposeUSBConfig_IsReadBackByParse()
        {
            var parser = new ContentSettingsJsonParser(null);
            var settings = parser.Parse(_source).Settings;

            // The composed text goes to a fresh parser, so nothing from the first parse can carry
            // over.
            var reparsed = new ContentSettingsJsonParser(null).Parse(parser.ComposeUSBConfig(settings));

            Assert.True(reparsed.Result.OK);
            // The source file reports three errors while the composed text reports none, so the
            // bad items are not written back.
            Assert.Empty(reparsed.Result.Errors);
            // Distinct allows the reparsed media list to hold repeats.
            Assert.Equal(new[] { "m1", "m2", "s1" }, reparsed.Settings.MediaList.Select(m => m.Id).Distinct());
            Assert.Equal(TimeSpan.FromSeconds(12.5), reparsed.Settings.MediaList.First(m => m.Id == "m2").DefaultLength.TimeLength);
            // The USB form holds a single media module, whose playlist plays every used medium of
            // all the original modules in their original order.
            var mainPlaylist = reparsed.Settings.Media.Single().Content;
            Assert.Equal(settings.Media.SelectMany(m => m.Content.UsedContent).Select(m => m.Id), mainPlaylist.UsedContent.Select(m => m.Id));
            // The creation time survives the round trip.
            Assert.Equal(settings.Info.Created, reparsed.Settings.Info.Created);
        }

        [Fact]
        public void Compose_IsReadBackByParse()
        {
            var parser = new ContentSettingsJsonParser(null);
            var settings = parser.Parse(_source).Settings;

            var reparsed = new ContentSettingsJsonParser(null).Parse(parser.Compose(settings));

            Assert.True(reparsed.Result.OK);
            Assert.Equal(new[] { "m1", "m2", "s1" }, reparsed.Settings.MediaList.Select(m => m.Id).Distinct());
            // Only display1's screen comes back after Compose, while the source had two.
            Assert.Equal("display1", reparsed.Settings.VisualController.AppLayout.Single().Key.Id);
            Assert.Equal(settings.Info.Version, reparsed.Settings.Info.Version);
        }
    }
}

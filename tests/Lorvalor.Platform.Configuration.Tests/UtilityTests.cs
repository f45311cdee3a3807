/*
 * Tests for several configuration helpers: MIME lookup, URL placeholder filling, weekday and month
 * arithmetic, embedded resource loading, recurrence strings and report text. xUnit builds a new
 * instance for each test, so the constructor runs TestEnvironment.Ensure before every test. The
 * URL test also reloads platform and content settings into the shared SettingsManager singleton,
 * so its result depends on the test data files.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Enums;
using Lorvalor.Platform.Configuration.Enums.LocalMedia;
using Lorvalor.Platform.Configuration.Reporter;
using Lorvalor.Platform.Configuration.Settings;
using Lorvalor.Platform.Configuration.Types;
using Lorvalor.Platform.Configuration.Utils;
using Xunit;

namespace Lorvalor.Platform.Configuration.Tests
{
    public class UtilityTests
    {
        public UtilityTests()
        {
            TestEnvironment.Ensure();
        }

        [Fact]
        public void MimeTypeConvertor_MapsKnownExtensionsAndRejectsOthers()
        {
            Assert.Equal("video/mp4", MimeTypeConvertor.MimeTypeFromExtension(".m4v"));
            Assert.Equal("application/vnd.ms-xpsdocument", MimeTypeConvertor.MimeTypeFromExtension(".xps"));
            Assert.Equal(MediaKind.PowerPoint, MimeTypeConvertor.MediaKindFromExtension(".xps"));
            Assert.Contains(".srt", MimeTypeConvertor.GetSupportedExtensions());
            Assert.Contains(Tuple.Create(".pdf", MediaKind.Pdf), MimeTypeConvertor.GetExtensionMediaKind());
            // The lookup is case-sensitive: an upper-case extension is rejected, not normalised.
            Assert.Throws<ArgumentException>(() => MimeTypeConvertor.MimeTypeFromExtension(".JPG"));
            // An extension must include its leading dot.
            Assert.Throws<ArgumentException>(() => MimeTypeConvertor.MediaKindFromExtension("mp4"));
        }

        [Fact]
        public void UrlUtils_Update_ReplacesPlaceholdersFromLoadedSettings()
        {
            TestEnvironment.ResetPlatformSettingsFile();
            Assert.True(SettingsManager.Instance.LoadPlatformSettings());
            Assert.True(SettingsManager.Instance.LoadContentSettings((FilePath)TestEnvironment.DataFile("ContentSettings.json")));

            // Upper-case placeholders take their values from the loaded settings, and spaces
            // become '+'. The lower-case {city} is left as it is.
            Assert.Equal("https://cms.local.test/Brno/kiosk-7?at=Main+Lobby&id=SW-123&c={city}",
                UrlUtils.Update("https://cms.local.test/{CITY}/{NAME}?at={LOCATION}&id={DEVICEID}&c={city}"));
        }

        [Fact]
        public void DaysTool_FindsNextWeekdayAndConvertsDays()
        {
            var wednesday = new DateTime(2026, 12, 16, 9, 30, 0);

            // From Wednesday 16 December, the next Monday is five days later, on the 21st, and the
            // time of day is kept.
            Assert.Equal(new DateTime(2026, 12, 21, 9, 30, 0), wednesday.Next(DayOfWeek.Monday));
            // By default a matching day counts as "next". Passing false, as on the following line,
            // skips ahead a full week.
            Assert.Equal(wednesday, wednesday.Next(DayOfWeek.Wednesday));
            Assert.Equal(wednesday.AddDays(7), wednesday.Next(DayOfWeek.Wednesday, false));
            Assert.Equal(DayOfWeek.Sunday, DaysTool.ToDayOfWeek(WeekDay.Sunday));
            Assert.Equal(WeekDay.Saturday, DaysTool.ToWeekDay(DayOfWeek.Saturday));
            // Assert.Throws matches the exact type, so an out-of-range WeekDay must raise a plain
            // Exception.
            Assert.Throws<Exception>(() => DaysTool.ToDayOfWeek((WeekDay)9));
            // Only calendar months are counted and the day is ignored: (2021*12+2) - (2020*12+11)
            // = 3, even though barely two months pass.
            Assert.Equal(3, DaysTool.GetMonthsDifference(new DateTime(2020, 11, 30), new DateTime(2021, 2, 1)));
            // Reversed dates give a negative count.
            Assert.Equal(-1, DaysTool.GetMonthsDifference(new DateTime(2021, 2, 1), new DateTime(2021, 1, 31)));
        }

        [Fact]
        public void AssetsInstaller_LoadsEmbeddedResourceOrGivesNull()
        {
            var assembly = typeof(UtilityTests).Assembly;

            // The expected text keeps the resource's trailing newline.
            Assert.Equal("Player assets for tests.\n", AssetsInstaller.Load(assembly, "asset.txt"));
            // A missing resource or a null assembly gives null instead of throwing.
            Assert.Null(AssetsInstaller.Load(assembly, "missing.txt"));
            Assert.Null(AssetsInstaller.Load(null, "asset.txt"));
        }

        [Fact]
        public void TimeIntervalDefinition_ParsesAndComposesRecurrence()
        {
            // The fields are type_count_day_order_days#extra. Day 1 is Monday, and 0 and 6 are
            // Sunday and Saturday.
            var definition = TimeIntervalDefinition.Parse("week_2_1_3_0,6#x");

            Assert.Equal(TimeIntervalDefinition.TimeIntervalBaseType.Week, definition.Type);
            Assert.Equal(new object[] { 2u, WeekDay.Monday, 3u, "x" }, new object[] { definition.IntervalCount, definition.Day, definition.DayOrderNumber, definition.ExtraInfo });
            Assert.Equal(new List<WeekDay> { WeekDay.Sunday, WeekDay.Saturday }, definition.AffectedDays);
            Assert.Equal("week_2_1_3_0,6#x", TimeIntervalDefinition.Compose(definition));
            // The round trip relies on TimeIntervalDefinition having value equality.
            Assert.Equal(definition, TimeIntervalDefinition.Parse(TimeIntervalDefinition.Compose(definition)));

            // Bad parts fall back: the count to 1, the day and order to none, bad days are skipped.
            var loose = TimeIntervalDefinition.Parse("DAY_x_9__1,x,9");
            // The type name is matched case-insensitively. Day "9" is out of range, so it becomes
            // null, and the empty order field also becomes null.
            Assert.Equal(new object[] { TimeIntervalDefinition.TimeIntervalBaseType.Day, 1u, null, null }, new object[] { loose.Type, loose.IntervalCount, loose.Day, loose.DayOrderNumber });
            Assert.Equal(new List<WeekDay> { WeekDay.Monday }, loose.AffectedDays);
            // Compose writes the type in lower case, leaves null fields empty and keeps the '#'
            // even when the extra info is empty.
            Assert.Equal("day_1___1#", TimeIntervalDefinition.Compose(loose));

            Assert.Null(TimeIntervalDefinition.Parse("none"));
            Assert.Null(TimeIntervalDefinition.Parse("fortnight_1"));
            Assert.Null(TimeIntervalDefinition.Parse(string.Empty));
            // Compose(null) gives "none", which Parse reads back as null.
            Assert.Equal("none", TimeIntervalDefinition.Compose(null));
        }

        [Fact]
        public void Reports_ToString()
        {
            var updated = new DateTime(2026, 12, 2, 8, 0, 0);
            // A missing Created date prints "(unknown)". The expected date is formatted the same
            // way as the code does it, so the test holds under any culture.
            Assert.Equal("Created: (unknown), Updated: " + updated.ToString("G", CultureInfo.CurrentCulture), new ContentSettingsReport { Updated = updated }.ToString());

            const long GB = 1L << 30;
            // Byte counts are divided by 2^30, and the percentage is the free share: 5 of 20 is
            // 25%.
            Assert.Equal("C: 5/20 GB (25%)", new DiscReport { Letter = "C:", Free = 5 * GB, Total = 20 * GB }.ToString());

            var local = new LocalReport
            {
                TimezoneName = "Newfoundland",
                TimeOffset = new TimeSpan(-3, -30, 0),
                Culture = new CultureInfo("cs-CZ"),
                UiCulture = new CultureInfo("en-US"),
            };
            // A negative offset of -3h -30m is shown as UTC-03:30, with the UI culture in
            // parentheses after the culture.
            Assert.Equal("Timezone: Newfoundland; UTC-03:30, Culture: cs-CZ (en-US)", local.ToString());
        }
    }
}

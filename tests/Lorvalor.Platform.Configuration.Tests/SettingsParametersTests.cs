/*
 * Tests SettingsParameters, a key-value bag. It covers typed getters that throw on a wrong stored
 * type and Try getters that give null, URL-query serialisation, and equality and hashing by
 * content. It also fills a typed contract from medium parameters parsed from content settings
 * JSON. Most bags are built with the Bag helper from alternating key and value arguments.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Lorvalor.Platform.Configuration.Enums.LocalMedia;
using Lorvalor.Platform.Configuration.Parser;
using Lorvalor.Platform.Configuration.Types.Schedule;
using Lorvalor.Platform.Configuration.Types.Settings;
using Xunit;

namespace Lorvalor.Platform.Configuration.Tests
{
    public class SettingsParametersTests
    {
        public SettingsParametersTests()
        {
            TestEnvironment.Ensure();
        }

        /// <summary>
        /// Takes keys and values in turn. For example, Bag("n", 1L, "m", 2L) adds n=1L and m=2L. An
        /// odd count makes the last keysAndValues[i + 1] read fail.
        /// </summary>
        private static SettingsParameters Bag(params object[] keysAndValues)
        {
            var parameters = new SettingsParameters();
            for (var i = 0; i < keysAndValues.Length; i += 2)
            {
                parameters.Add((string)keysAndValues[i], keysAndValues[i + 1]);
            }

            return parameters;
        }

        [Fact]
        public void Getters_ReadStoredValuesAndTryGettersGiveNullForWhatDoesNotFit()
        {
            // Whole numbers are stored as long, as the JSON parser would give them.
            var parameters = Bag("volume", 80L, "ratio", 0.5, "loop", true, "name", "a b", "mode", "fill");

            // A stored long can be read as int or long.
            Assert.Equal(80, parameters.GetAsInt("volume"));
            Assert.Equal(80L, parameters.GetAsLong("volume"));
            Assert.Equal(0.5, parameters.GetAsDouble("ratio"));
            Assert.True(parameters.GetAsBoolean("loop"));
            Assert.Equal("a b", parameters.GetAsString("name"));
            // The lower-case text "fill" still maps to Stretch.Fill.
            Assert.Equal(Stretch.Fill, parameters.GetAsEnum<Stretch>("mode"));
            // A stored long cannot be read as double, so the getter throws rather than converting.
            Assert.Throws<InvalidCastException>(() => parameters.GetAsDouble("volume"));

            Assert.Equal(0.5, parameters.TryGetAsDouble("ratio"));
            // Try getters give null when the key is missing or the stored value does not fit the
            // type.
            Assert.Null(parameters.TryGetAsInt("name"));
            Assert.Null(parameters.TryGetAsBoolean("missing"));
            Assert.Null(parameters.TryGetAsEnum<Stretch>("name"));
            Assert.Null(parameters.GetSubParameters("volume"));
        }

        [Fact]
        public void UriSerialize_EncodesKeysAndValuesAndWritesBooleansInLowerCase()
        {
            // Booleans are written as "true", not "True". "a & b" becomes "a+%26+b": spaces turn
            // into "+" and "&" turns into "%26", so the value cannot split the query.
            Assert.Equal("volume=80&loop=true&caption=a+%26+b", Bag("volume", 80L, "loop", true, "caption", "a & b").UriSerialize());
            Assert.Equal(string.Empty, new SettingsParameters().UriSerialize());
        }

        [Fact]
        public void Equals_ComparesValuesAndListsElementByElement()
        {
            // Two separate arrays with the same elements count as equal, so lists are compared by
            // content, not by reference.
            Assert.Equal(Bag("items", new object[] { 1L, "x" }, "n", 1L), Bag("items", new object[] { 1L, "x" }, "n", 1L));
            Assert.NotEqual(Bag("items", new object[] { 1L, "x" }), Bag("items", new object[] { 1L, "y" }));
            Assert.NotEqual(Bag("n", 1L), Bag("n", 2L));
            // Insertion order does not change the hash.
            Assert.Equal(Bag("n", 1L, "m", 2L).GetHashCode(), Bag("m", 2L, "n", 1L).GetHashCode());
            // Keys held by one side alone make the bags differ, whichever side is asked.
            Assert.False(Bag("a", 1L).Equals(Bag("b", 1L)));
            Assert.False(Bag("n", 1L).Equals(Bag("n", 1L, "m", 2L)));
        }

        [Fact]
        public void EmitContract_FillsLocalMediaPlaylistContractFromMediumParameters()
        {
            // The keys and value types vary on purpose: "LIMIT" is upper case, "deep" is the
            // string "2", and duration is a number. The contract must still pick them up.
            const string SOURCE = @"{
                ""commonContent"": { ""medium"": [ { ""id"": ""folder"", ""url"": ""file:///media"", ""type"": ""application/x-local-media"", ""params"": {
                    ""stretching"": ""uniform"", ""LIMIT"": 10, ""order"": ""lastChange"", ""sequence"": ""asc"", ""deep"": ""2"",
                    ""extensions"": { ""video"": { ""play"": true, ""duration"": 30, ""volume"": 0.5 }, ""image"": { ""play"": false } } } } ] },
                ""visualController"": { ""id"": ""vc1"", ""type"": ""BasicController"" } }";
            // Single() needs exactly one medium in the JSON. Its parameters are the input here.
            var parameters = new ContentSettingsJsonParser(null).Parse(SOURCE).Settings.MediaList.Single().Parameters;

            var contract = parameters.EmitContract<LocalMediaPlaylistSettingsContract>(new TestLogger());

            Assert.Equal(Stretch.Uniform, contract.Stretching);
            // The upper-case key "LIMIT" still fills Limit.
            Assert.Equal(10, contract.Limit);
            Assert.Equal(LocalMediaSortStrategy.LastChange, contract.Order);
            Assert.Equal(SortDirection.Ascending, contract.Sequence);
            // The string "2" is converted to the int 2.
            Assert.Equal(2, contract.Deep);
            var video = contract.Extensions.Video;
            Assert.Equal(new object[] { 30, true, 0.5 }, new object[] { video.Duration, video.Play, video.Volume });
            // Image has play set to false, so only Video is reported as playable.
            Assert.Equal(new[] { MediaKind.Video }, contract.Extensions.GetPlayableMediaKinds().Keys.ToArray());
        }
    }
}

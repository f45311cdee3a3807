/*
 * Checks that MessageParser.Parse reads args.generator into Source and args.timestamp into a UTC
 * UpdateTimestamp. A missing generator gives an empty Source.
 */
using System;
using Lorvalor.Platform.Configuration.Parser;
using Xunit;

namespace Lorvalor.Platform.Configuration.Tests
{
    public class MessageParserTests
    {
        [Fact]
        public void Parse_ReadsServerMessageAndGivesNullForMalformedText()
        {
            var parser = new MessageParser();

            var message = parser.Parse("{\"args\": {\"generator\": \"cms\", \"timestamp\": \"2026-12-02T08:00:00Z\"}}");

            Assert.Equal("cms", message.Source);
            Assert.Equal(new DateTime(2026, 12, 2, 8, 0, 0, DateTimeKind.Utc), message.UpdateTimestamp);
            Assert.Equal(string.Empty, parser.Parse("{\"args\": {}}").Source);
            // An unreadable timestamp, missing args, or text that is not JSON gives null instead
            // of an exception.
            Assert.Null(parser.Parse("{\"args\": {\"timestamp\": \"yesterday\"}}"));
            Assert.Null(parser.Parse("{}"));
            Assert.Null(parser.Parse("not json"));
        }
    }
}

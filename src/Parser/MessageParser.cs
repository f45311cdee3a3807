using Lorvalor.Platform.Configuration.Types;
using Newtonsoft.Json.Linq;

namespace Lorvalor.Platform.Configuration.Parser
{
    /// <summary>
    /// Provides JSON to ServerMessage parsing.
    /// </summary>
    public class MessageParser
    {
        /// <summary>
        /// Creates a new instance of <see cref="MessageParser"/>.
        /// </summary>
        public MessageParser()
        {
        }

        /// <summary>
        /// Parses the specified JSON structure into a <see cref="ServerMessage"/> instance.
        /// </summary>
        /// <param name="source">The structure to parse.</param>
        public ServerMessage Parse(string source)
        {
            try
            {
                // Any failure, including a missing "args" object, malformed text or a value of the
                // wrong type, is swallowed so callers only ever see null.
                return ParseServerMessage(JObject.Parse(source));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the specified JSON structure into a <see cref="ServerMessage"/> object.
        /// </summary>
        /// <param name="json">The structure to parse.</param>
        private ServerMessage ParseServerMessage(JObject json)
        {
            // A present but null generator yields null rather than an empty string; only an absent
            // key gives empty.
            var generator = json["args"]["generator"] != null ? (string)((JValue)json["args"]["generator"]).Value : string.Empty;
            // The cast throws if the timestamp was read as a plain string, which Parse then turns
            // into null.
            var timestamp = json["args"]["timestamp"] == null ? null : (System.DateTime?)((JValue)(json["args"]["timestamp"])).Value;

            return new ServerMessage(timestamp, generator);
        }
    }
}

/*
 * Holds a log type name, an API key and a frequency, each set once by the constructor and exposed
 * only through properties with private setters.
 */
using System;
using System.ComponentModel;

namespace Lorvalor.Platform.Configuration.Types.Log
{
    [ImmutableObject(true)]
    public class LogParams
    {
        public string Type { get; private set; }
        public string ApiKey { get; private set; }
        public int Frequency { get; private set; }

        public LogParams(string type, string apiKey, int frequency)
        {
            Type = type;
            ApiKey = apiKey;
            Frequency = frequency;
        }
    }
}

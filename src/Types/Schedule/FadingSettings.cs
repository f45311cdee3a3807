/*
 * Describes one fade transition by a name, a kind (none, fade or slide), an optional length and
 * free-form string parameters. The parameters dictionary is stored as the caller's own instance.
 * The class overrides no equality members, so instances compare by reference.
 */
using System;
using System.Collections.Generic;

namespace Lorvalor.Platform.Configuration.Types.Schedule
{
    public class FadingSettings
    {
        public enum FadingType
        {
            None,
            Fade,
            Slide
        }

        public string Name { get; private set; }

        public FadingType Type { get; private set; }

        public TimeSpan? Length { get; private set; }

        public Dictionary<string, string> Parameters { get; private set; }

        public FadingSettings(string name, FadingType type, TimeSpan? length, Dictionary<string, string> parameters)
        {
            Name = name;
            Type = type;
            Length = length;
            Parameters = parameters;
        }
    }
}

/*
 * Holds a content structure together with a repeat count, an interval length and a priority, each
 * set only by the constructor; since it overrides no equality members, two instances compare by
 * reference.
 */
using System;

using Lorvalor.Platform.Configuration.Interfaces;

namespace Lorvalor.Platform.Configuration.Types.Schedule
{
    public class DynamicContentSettings<T> where T : IContentSettings
    {
        public IContentStructureSettings<T> Content { get; private set; }

        public long Repeat { get; private set; }

        public TimeSpan IntervalLength { get; private set; }

        public int Priority { get; private set; }

        public DynamicContentSettings(IContentStructureSettings<T> content, long repeat, TimeSpan intervalLength, int priority)
        {
            Content = content;
            Repeat = repeat;
            IntervalLength = intervalLength;
            Priority = priority;
        }
    }
}

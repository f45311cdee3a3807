/*
 * Builds a placeholder content task with a fixed priority of -9, whose content is an EmptyContent
 * that ends at the task's end time. Under ContentTaskSettings.HasHigherPriority, any task with a
 * priority of -8 or more wins over it.
 */
using System;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Interfaces;
using Lorvalor.Platform.Configuration.Types.Content;
using Lorvalor.Platform.Configuration.Types.Settings;

namespace Lorvalor.Platform.Configuration.Types.Settings
{
    public class EmptyTaskSettings : ContentTaskSettings
    {
        private const int PRIORITY = -9;
        public EmptyTaskSettings(DateTime startTime, DateTime endTime, string target) : base(startTime, endTime, PRIORITY, target, new EmptyContent(endTime))
        {
        }

        public class EmptyContent : IContentStructureSettings<MediumSettings>
        {
            public string Id { get; }
            public string Name => "EmptyContent" + Id;
            public EList<string> Tags { get; }
            public EList<MediaPlan> MediaPlan { get; }
            public PlayLength Length { get; set; }
            public double Transparency { get; }
            public double Volume { get; }
            public EList<MediumSettings> UsedContent { get; }
            public StaticContentSettings<MediumSettings> StaticContent { get; }

            public EmptyContent(DateTime endTime)
            {
                // Id is the end time's tick count as text, so two placeholders ending at the same
                // instant share both Id and Name, the Name being EmptyContent followed by that
                // number.
                Id = endTime.Ticks.ToString();
                // Length ends at the precise end time; Tags, MediaPlan, UsedContent and
                // StaticContent stay null, since nothing sets them.
                Length = new PlayLength(PlayLength.ContentEndedType.PreciseEndTime, preciseEndTime: endTime);
            }

            /// <summary>
            /// Returns false for every argument, including this same instance.
            /// </summary>
            public bool Equals(IContentStructureSettings<MediumSettings> other)
            {
                return false;
            }
        }
    }
}

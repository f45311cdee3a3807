/*
 * Pairs an updater id with its RepeatDefinition timing, both set once in the constructor.
 */
namespace Lorvalor.Platform.Configuration.Types.Settings
{
    public class UpdaterSettings
    {
        public string Id { get; private set; }

        public RepeatDefinition Timing { get; private set; }

        public UpdaterSettings(string id, RepeatDefinition timing)
        {
            Id = id;
            Timing = timing;
        }
    }
}

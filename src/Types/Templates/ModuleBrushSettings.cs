/*
 * A brush that names a module. Two such brushes are equal when their transparency matches and
 * their ModuleName values match by case-sensitive ordinal comparison.
 */
namespace Lorvalor.Platform.Configuration.Types.Templates
{
    public class ModuleBrushSettings : BrushSettings
    {
        public string ModuleName { get; private set; }

        public ModuleBrushSettings(string moduleName, double transparency = 0.0) : base(transparency)
        {
            ModuleName = moduleName;
        }

        protected override bool BrushEquals(BrushSettings other)
        {
            return string.Equals(ModuleName, ((ModuleBrushSettings)other).ModuleName);
        }
    }
}

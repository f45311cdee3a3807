/*
 * Kinds of action; implicit numbering makes ContentChange zero, the default.
 */
namespace Lorvalor.Platform.Configuration.Types.Behavior
{
    public enum ActionType
    {
        ContentChange,
        ContentHide,
        ContentShow
    }
}

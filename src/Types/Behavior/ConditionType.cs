/*
 * Kinds of condition; implicit numbering makes LimitExpire zero, the default.
 */
namespace Lorvalor.Platform.Configuration.Types.Behavior
{
    public enum ConditionType
    {
        LimitExpire,
        KeyPress,
        Barcode,
        ApplicationStart
    }
}

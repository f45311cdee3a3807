/*
 * A behavior trigger, made of a condition type and its argument. It is built either from a string
 * key or directly from a ConditionType.
 */
namespace Lorvalor.Platform.Configuration.Types.Behavior
{
    public class BehaviorCondition
    {
        public ConditionType Type { get; private set; }
        public string Argument { get; private set; }

        /// <summary>
        /// Four condition keys are recognised, and "condition.startApplication" maps to
        /// ApplicationStart. Unmatched or null strings leave Type at the enum default.
        /// </summary>
        public BehaviorCondition(string type, string argument)
        {
            switch (type)
            {
                case "condition.limitExpire": Type = ConditionType.LimitExpire; break;
                case "condition.barCode": Type = ConditionType.Barcode; break;
                case "condition.startApplication": Type = ConditionType.ApplicationStart; break;
                case "condition.keyPress": Type = ConditionType.KeyPress; break;
            }
            Argument = argument;
        }

        public BehaviorCondition(ConditionType type, string argument)
        {
            Type = type;
            Argument = argument;
        }

        public override string ToString()
        {
            // Gives the type followed by the argument, for example "Barcode 12345".
            return $"{Type} {Argument}";
        }
    }
}

/*
 * One behavior step, made of an action type, an argument and display text. It is built either from
 * a string key or directly from an ActionType.
 */
namespace Lorvalor.Platform.Configuration.Types.Behavior
{
    public class BehaviorAction
    {
        public ActionType Type { get; private set; }
        public string Argument { get; private set; }
        public string Display { get; private set; }

        /// <summary>
        /// Only the three action keys listed set Type. Any other string, including null, leaves
        /// Type at the enum's default value without an error.
        /// </summary>
        public BehaviorAction(string type, string argument, string display)
        {
            switch (type)
            {
                case "action.contentChange": Type = ActionType.ContentChange; break;
                case "action.contentHide": Type = ActionType.ContentHide; break;
                case "action.contentShow": Type = ActionType.ContentShow; break;
            }
            Argument = argument;
            Display = display;
        }

        public BehaviorAction(ActionType type, string argument, string display)
        {
            Type = type;
            Argument = argument;
            Display = display;
        }

        public override string ToString()
        {
            // For example, display "Promo", type ContentChange and argument "12" give "Promo
            // ContentChange 12".
            return $"{Display} {Type} {Argument}";
        }
    }
}

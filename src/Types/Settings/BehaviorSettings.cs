/*
 * Pairs a BehaviorCondition with a BehaviorAction, both fixed at construction, and prints them as
 * condition -> action using each one's own ToString.
 */
using Lorvalor.Platform.Configuration.Types.Behavior;

namespace Lorvalor.Platform.Configuration.Types.Settings
{
	public class BehaviorSettings
	{
		public BehaviorCondition Condition { get; private set; }
		public BehaviorAction Action { get; private set; }

		public BehaviorSettings(BehaviorCondition condition, BehaviorAction action)
		{
			Condition = condition;
			Action = action;
		}

		public override string ToString()
		{
			return string.Format("{0} -> {1}", Condition, Action);
		}
	}
}

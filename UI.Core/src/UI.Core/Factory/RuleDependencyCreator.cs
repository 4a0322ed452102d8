/*
 * Builds a change callback that links one property's value to a rule about another. The returned
 * closure fires only when the watched property currently holds ruleValue and the new value equals
 * the dependence's value. It then builds a header and body through RuleMessageCreator and sends
 * them through the shared Messenger, either as plain information or as a yes/no prompt whose first
 * callback resets or sets the watched property.
 */
using System;
using UI.Core.Factory.DynamicProperties;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Communication.Events.Notification;
using UI.Core.EventMessenger;

namespace UI.Core.Factory
{
    public class RuleDependencyCreator : IRuleDependencyCreator
    {
        private readonly RuleMessageCreator _ruleMessageCreator;

        public RuleDependencyCreator(RuleMessageCreator ruleMessageCreator)
        {
            _ruleMessageCreator = ruleMessageCreator;
        }

        public Action<object> Create(string ruleValue, RuleDependence dependence, DynamicPropertyBase ruleProperty)
        {
            return (newPropertyValue) =>
            {
                // Both checks compare text, so a boxed 1 and the string "1" count as equal, while
                // 1.0 and "1" do not.
                if (ruleProperty.GetValue().ToString() != ruleValue) return;
                if (newPropertyValue.ToString() != dependence.Value) return;


                var message = _ruleMessageCreator.Create(dependence.Message, ruleProperty.Id.ToString());
                var header = message.Header;
                var body = message.Body;

                // With no action, header and body are joined with a newline into a single info
                // message.
                if (dependence.Action == null)
                {
                    Messenger.Instance.Send(MessageNotificationEventArgs.Info(header + "\n" + body));
                    return;
                }

                Messenger.Instance.Send(CallbackNotificationEventArgs.YesNo(body, header,
                    s =>
                    {
                        // Action types other than these two fall through the switch and change
                        // nothing.
                        switch (dependence.Action.Type)
                        {
                            case ActionType.ResetToDefault:
                                ruleProperty.ResetToDefault();
                                break;
                            case ActionType.SetValue:
                                ruleProperty.UpdateValue(dependence.Action.Value);
                                break;
                        }
                    }
                    , () =>
                    {
                    }));
            };
        }
    }
}

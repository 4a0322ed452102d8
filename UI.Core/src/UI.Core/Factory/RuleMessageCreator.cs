using log4net;
using System;
using System.Reflection;
using Jalterex.Wpf.Localization;
using UI.Core.Localization;

namespace UI.Core.Factory
{
    public class RuleMessageCreator : IRuleMessageCreator
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public (string Body, string Header) Create(string messageLocalizationKey, string rulePropertyLocalizationKey)
        {
            try
            {
                // For "Required" the key is "RulesMessages.Required.Tooltip".
                var rulesMessageValue = LanguageDictionary.Current
                    .Translate<ToolTipObject>($"RulesMessages.{messageLocalizationKey}.Tooltip", null);
                var errorProperty = LanguageDictionary.Current.Translate(rulePropertyLocalizationKey, null, string.Empty);
                // If no translation is found, body and header come back null, not empty.
                var message = rulesMessageValue?.ToolTipBody;
                var tooltipHeader = rulesMessageValue?.ToolTipHeader.Replace("{name}", errorProperty ?? "");
                return (message, tooltipHeader);
            }
            catch (Exception ex)
            {
                // Any failure is logged and returns two empty strings instead of throwing.
                Log.Error(ex);
                return (string.Empty, string.Empty);
            }
        }
    }
}

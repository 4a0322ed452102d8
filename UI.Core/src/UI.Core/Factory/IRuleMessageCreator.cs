namespace UI.Core.Factory
{
    public interface IRuleMessageCreator
    {
        (string Body, string Header) Create(string messageLocalizationKey, string rulePropertyLocalizationKey);
    }
}

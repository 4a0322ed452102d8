/*
 * Wraps a single SMS event id in a private property that is set only through the constructor.
 */
namespace Configuration.Generator.Shared.XmlModels
{
    public sealed class SmsEvent
    {
        private int SmsEventId { get; set; }

        public SmsEvent(int smsEventId)
        {
            SmsEventId = smsEventId;
        }
    }
}

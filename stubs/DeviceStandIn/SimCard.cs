// Stands in for the tracker device: one of its SIM cards.
namespace DeviceStandIn
{
    public sealed class SimCard
    {
        public SimCard(string pin, bool pinEnabled, int status)
        {
            Pin = pin;
            PinEnabled = pinEnabled;
            Status = status;
            RetriesLeft = MaxRetries;
        }

        public const int MaxRetries = 3;

        public string Pin { get; set; }

        public bool PinEnabled { get; set; }

        public int RetriesLeft { get; set; }

        // The status number cfg_info reports for the SIM.
        public int Status { get; set; }
    }
}

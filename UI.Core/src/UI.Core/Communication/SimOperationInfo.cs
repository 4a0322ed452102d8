namespace UI.Core.Communication
{
    /// <summary>
    /// The two values of the device's SIMPIN_OP_RESULT reply.
    /// </summary>
    public sealed class SimOperationInfo
    {
        /// <summary>
        /// Both values are kept as the raw strings from the reply. Nothing is parsed.
        /// </summary>
        public SimOperationInfo(string resultCode, string retryLeft)
        {
            ResultCode = resultCode;
            RetryLeft = retryLeft;
        }

        public string ResultCode { get; }

        public string RetryLeft { get; }
    }
}

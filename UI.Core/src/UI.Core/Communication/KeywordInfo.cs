namespace UI.Core.Communication
{
    /// <summary>
    /// Keyword security status: the five values of the device's SECSTAT reply.
    /// </summary>
    public sealed class KeywordInfo
    {
        public KeywordInfo(string[] values)
        {
            Values = values;
        }

        public string[] Values { get; }
    }
}

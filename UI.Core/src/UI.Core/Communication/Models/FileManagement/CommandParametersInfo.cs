namespace UI.Core.Communication.Models.FileManagement
{
  /// <summary>
  /// Class that represents a command parameters set by user
  /// </summary>
  public class CommandParametersInfo
  {
    #region Properties

    /// <summary>
    /// Gets the expected number of data packets
    /// </summary>
    public uint ExpectedDataPackets { get; private set; }

    /// <summary>
    /// Gets the payload chunk size
    /// </summary>
    public ushort PayloadChunkSize { get; private set; }

    /// <summary>
    /// Gets the file management command parameter
    /// </summary>
    public FileManagement CommandParameters { get; private set; }

    #endregion

    #region Constructor

    /// <summary>
    /// Initiates a new <see cref="CommandParametersInfo"/>
    /// </summary>
    /// <param name="expectedDataPackets">number of expected data packets</param>
    /// <param name="payloadChunkSize">size of the payload chunk</param>
    /// <param name="commandParameters">collection of parameters</param>
    public CommandParametersInfo(uint expectedDataPackets, ushort payloadChunkSize,
      FileManagement commandParameters)
    {
      // Nothing is validated here, so a null parameter set or a zero chunk size is stored as
      // given. All three values are read-only afterwards, so a different transfer setup needs a
      // new instance.
      CommandParameters = commandParameters;
      PayloadChunkSize = payloadChunkSize;
      ExpectedDataPackets = expectedDataPackets;
    }

    #endregion
  }
}

using UI.Core.Helpers.Enums.FileManagement;

namespace UI.Core.Communication.Models.FileManagement
{
	/// <summary>
	/// Holds where a certificate sits on the device and its download parameter value. Neither value
	/// can change after construction.
	/// </summary>
	public class CertificateInDeviceInfo
	{
		#region Properties

		/// <summary>
		/// Certificate path in device
		/// </summary>
		public string Path { get; private set; }

		/// <summary>
		/// Type of certificate
		/// </summary>
		public FileManagementRequestParameterDownloadValue Type { get; private set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Default constructor for <see cref="CertificateInDeviceInfo"/>
		/// </summary>
		public CertificateInDeviceInfo(string path, FileManagementRequestParameterDownloadValue type)
		{
			Path = path;
			Type = type;
		}

		#endregion Constructors
	}
}

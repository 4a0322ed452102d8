using UI.Core.Helpers.Enums.FileManagement;

namespace UI.Core.Communication.Models.FileManagement
{
	/// <summary>
	/// Pairs a certificate's header and footer text with its file extension and upload type. Only
	/// Extension can be changed after construction; the other values stay fixed.
	/// </summary>
	internal class CertificateFileType
	{
		#region Properties

		/// <summary>
		/// Certificate header
		/// </summary>
		public string Header { get; private set; }

		/// <summary>
		/// Certificate footer
		/// </summary>
		public string Footer { get; private set; }

		/// <summary>
		/// Certificate file extension
		/// </summary>
		public string Extension { get; set; }

		/// <summary>
		/// Certificate type
		/// </summary>
		public FileManagementRequestParameterUploadValue Type { get; private set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Default constructor for <see cref="CertificateFileType"/>
		/// </summary>
		public CertificateFileType(string header, string footer, string extension, FileManagementRequestParameterUploadValue type)
		{
			Header = header;
			Footer = footer;
			Extension = extension;
			Type = type;
		}

		#endregion Constructors
	}
}

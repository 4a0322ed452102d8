using System.Collections.Generic;
using System.Linq;
using UI.Core.Communication.Responses.AdvancedResponses;
using UI.Core.Helpers.Enums.FileManagement;

namespace UI.Core.Communication.Models.FileManagement
{
	/// <summary>
	/// Structure class for folder items
	/// </summary>
	public class FolderItem
	{
		#region Properties

		/// <summary>
		/// Item name
		/// </summary>
		public string ItemName { get; private set; }

		/// <summary>
		/// Item type - FILE/DIR
		/// </summary>
		public FolderItemType Type { get; private set; }

		/// <summary>
		/// Item size
		/// </summary>
		public int Size { get; private set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Default constructor for folder item
		/// </summary>
		public FolderItem(string itemName, FolderItemType type, int size)
		{
			Size = size;
			Type = type;
			ItemName = itemName;
		}

		#endregion Constructors
	}

	/// <summary>
	/// Structure for file dump parameters
	/// </summary>
	public class FileDumpStructure
	{
		#region Properties

		/// <summary>
		/// Root directory
		/// </summary>
		public string RootDirectory { get; private set; }

		/// <summary>
		/// List of file names
		/// </summary>
		public List<string> FileNames { get; set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Default constructor for dump parameters
		/// </summary>
		public FileDumpStructure(string rootDirectory)
		{
			// FileNames starts empty so the parser can append names as it reads them.
			RootDirectory = rootDirectory;
			FileNames = new List<string>();
		}
		#endregion Constructors
	}

	/// <summary>
	/// Class that represents a file management command to device
	/// </summary>
	public class FileManagement
	{
		#region Properties

		/// <summary>
		/// File management command type
		/// </summary>
		public FileManagementCommand FileManagementCommand { get; private set; }

		/// <summary>
		/// File management parameters
		/// </summary>
		public List<FileManagementParameter> FileManagementParameters { get; private set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Default constructor for <see cref="FileManagement"/>
		/// </summary>
		/// <param name="fileManagementCommand"><see cref="FileManagementCommand"/></param>
		public FileManagement(FileManagementCommand fileManagementCommand, params FileManagementParameter[] fileManagementParameter)
		{
			FileManagementCommand = fileManagementCommand;
			// Parameters are written in the order they were passed to this constructor.
			FileManagementParameters = fileManagementParameter.ToList();
		}

		#endregion Constructors

		/// <summary>
		/// Converts data to bytes
		/// </summary>
		/// <returns>Bytes</returns>
		public byte[] ToBytes()
		{
			// The output is the command byte followed by each parameter's bytes, in list order.
			// The total parameter length is summed first so that one buffer of the exact size can
			// be allocated.
			var length = 0;

			var parameterBytesList = new List<byte[]>();

			foreach (var param in FileManagementParameters)
			{
				var parameterBytes = param.ToBytes();
				length += parameterBytes.Length;
				parameterBytesList.Add(parameterBytes);
			}

			// The extra byte holds the command at index 0. With no parameters the result is just
			// that one byte.
			var commandBytes = new byte[length + 1];

			// The command enum is cast to one byte, so only its low byte reaches the device.
			commandBytes[0] = (byte) FileManagementCommand;

			var offset = 1;

			foreach (var pb in parameterBytesList)
			{
				System.Buffer.BlockCopy(pb, 0, commandBytes, offset, pb.Length);
				offset += pb.Length;
			}

			return commandBytes;
		}
	}

	/// <summary>
	/// Class that represents a file management command parameter
	/// </summary>
	public class FileManagementParameter
	{
		#region Properties

		/// <summary>
		/// File management parameter
		/// </summary>
		public FileManagementRequestParameter FileManagementRequestParameter { get; private set; }

		/// <summary>
		/// File management parameter value
		/// </summary>
		public FileManagementParameterValue ParameterValue { get; private set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Default constructor for <see cref="FileManagementParameter"/>
		/// </summary>
		/// <param name="fileManagementRequestParameter"><see cref="FileManagementRequestParameter"/></param>
		/// <param name="parameterValue"><see cref="ParameterValue"/></param>
		public FileManagementParameter(FileManagementRequestParameter fileManagementRequestParameter, FileManagementParameterValue parameterValue)
		{
			FileManagementRequestParameter = fileManagementRequestParameter;
			ParameterValue = parameterValue;
		}

		#endregion Constructors

		/// <summary>
		/// Converts data to bytes
		/// </summary>
		/// <returns>Bytes</returns>
		public byte[] ToBytes()
		{
			// Layout is a 2-byte parameter id followed by the value's own bytes. For example, a
			// uint value gives 2 + 1 + 4 = 7 bytes.
			var converter = new ValueToBytesDataConverter<short>();
			var requestIdBytes = converter.Convert((short) FileManagementRequestParameter);
			var bytes = ParameterValue.ToBytes();
			var returnBytes = new byte[bytes.Length + 2];

			// Only the first two bytes of the converted id are copied, so the id must fit in a
			// short.
			System.Buffer.BlockCopy(requestIdBytes, 0, returnBytes, 0, 2);
			System.Buffer.BlockCopy(bytes, 0, returnBytes, 2, bytes.Length);
			return returnBytes;
		}
	}

	/// <summary>
	/// Base class of file management parameter value
	/// </summary>
	public abstract class FileManagementParameterValue
	{
		#region Properties

		/// <summary>
		///  Type of parameter
		/// </summary>
		public byte ParameterType { get; set; }

		/// <summary>
		/// Bytes
		/// </summary>
		public byte[] ParameterBytes { get; set; }

		#endregion Properties

		/// <summary>
		/// Converts data to bytes
		/// </summary>
		/// <returns>Bytes</returns>
		public abstract byte[] ToBytes();
	}

	/// <summary>
	/// Class that represents a file management command parameter value
	/// </summary>
	public class FileManagementParameterValue<T> : FileManagementParameterValue
	{
		/// <summary>
		/// Parameter value
		/// </summary>
		public T ParameterValue { get; private set; }

		/// <summary>
		/// Converts data parameter values to bytes
		/// </summary>
		/// <returns>Bytes</returns>
		public override byte[] ToBytes()
		{
			// Layout is a type byte, then a length byte for strings only, then the raw value
			// bytes. For example, a 10-byte string gives 12 bytes, and a 4-byte uint gives 5
			// bytes.
			var isString = typeof(T) == typeof(string);
			var bytes = new byte[ParameterBytes.Length + ((isString) ? (1 + 1) : (1))];
			bytes[0] = ParameterType;

			if (isString)
			{
				// The string length is held in a single byte, giving a range of 0 to 255.
				bytes[1] = (byte) ParameterBytes.Length;
			}

			// ParameterBytes must be set before this is called. Create always sets it.
			System.Buffer.BlockCopy(ParameterBytes, 0, bytes, (isString) ? (2) : (1), ParameterBytes.Length);
			return bytes;
		}

		/// <summary>
		/// Creates new <see cref="FileManagementParameterValue"/> with specified value
		/// </summary>
		public static FileManagementParameterValue Create(T value)
		{
			var parameterType = ParameterTypeMap.GetParameterType<T>();
			var converter = new ValueToBytesDataConverter<T>();
			// Types the converter cannot handle get no value bytes. ToBytes then writes only the
			// type byte, plus a zero length for strings.
			var parameterBytes = converter.CanConvert ? converter.Convert(value) : new byte[0];

			return new FileManagementParameterValue<T>
			{
				ParameterBytes = parameterBytes,
				ParameterType = parameterType.Byte,
				ParameterValue = value
			};
		}
	}

	/// <summary>
	/// Class that represents a file upload command parameter value
	/// </summary>
	public class FileUploadInfo
	{
		#region Properties

		/// <summary>
		///  Gets the number of ACK-s that are on a NACK reply
		/// </summary>
		public byte NumberOfPacketsBeforeAck { get; private set; }

		/// <summary>
		/// Gets the payload chunk size
		/// </summary>
		public ushort PayloadChunkSize { get; private set; }

		/// <summary>
		/// Gets the number of expected data packets 
		/// </summary>
		public uint ExpectedDataPackets { get; private set; }

		#endregion Properties

		#region Constructor

		/// <summary>
		/// Initiates a new instance of <see cref="FileUploadInfo"/>
		/// </summary>
		/// <param name="expectedDataPackets">number of expected data packets</param>
		/// <param name="payloadChunkSize">size of the payload chunk</param>
		/// <param name="numberOfPacketsBeforeAck">number of ACK-s the device waits for before sending a response</param>
		public FileUploadInfo(uint expectedDataPackets, ushort payloadChunkSize, byte numberOfPacketsBeforeAck)
		{
			NumberOfPacketsBeforeAck = numberOfPacketsBeforeAck;
			PayloadChunkSize = payloadChunkSize;
			ExpectedDataPackets = expectedDataPackets;
		}

		#endregion Constructors
	}

	/// <summary>
	/// Structure class for folder
	/// </summary>
	public class FolderStructure
	{
		#region Properties

		/// <summary>
		/// Root directory
		/// </summary>
		public string RootDirectory { get; private set; }

		/// <summary>
		/// All items 
		/// </summary>
		public List<FolderItem> Items { get; private set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public FolderStructure(string rootDirectory, List<FolderItem> items)
		{
			// The list reference is stored as given, so changes the caller makes to it show here
			// too.
			Items = items;
			RootDirectory = rootDirectory;
		}

		#endregion Constructors
	}
}

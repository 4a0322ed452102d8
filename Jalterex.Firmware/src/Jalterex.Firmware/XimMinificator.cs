using System.Runtime.InteropServices;

namespace Jalterex.Firmware
{
	public class XimMinificator
	{
		/// <summary>
		/// The native DLL is loaded on first call; if it cannot be found, DllNotFoundException is
		/// thrown.
		/// </summary>
		[DllImport("XIM_MinifierDll_x64.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern uint M2M_XIM_MinificatorVer();

		[DllImport("XIM_MinifierDll_x64.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern int M2M_XIM_GetMinifiedSize(
			byte[] originalXimBuffer,
			int originalXimBufferSize
		);

		/// <summary>
		/// [Out] marks the buffer as written by native code, so its contents are returned to the
		/// caller.
		/// </summary>
		[DllImport("XIM_MinifierDll_x64.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
		public static extern int M2M_XIM_Minificator(
			byte[] originalXimBuffer,
			int originalXimBufferSize,
			[Out] byte[] minifiedXimBuffer,
			int minifiedXimBufferSize
		);
	}
}

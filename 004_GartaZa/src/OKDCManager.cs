/*
 * Declares the native entry points of OKDC.dll, all with the Cdecl convention, plus a matching
 * Cdecl delegate type for the server callback.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace GartaZa
{
	/* ※ C#에서는 반드시 UnmanagedFunctionPointer CallingConvention.Cdecl 명시
	 * 핀으로 고정할 수 없기 때문에 DelegateOKDCCallback를 호출규약(Calling Convention)을 설정 해 줌.
	 */
	public class OKDCManager
	{
		[DllImport("OKDC.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static int CheckConnect();

		[DllImport("OKDC.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static int RequestPos(byte[] inputMsg, byte[] outputMsg, int maxOutputMsgSize);

		[DllImport("OKDC.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static int RequestPosTimeOut(byte[] inputMsg, byte[] outputMsg, int maxOutputMsgSize, int timeoutSec);

		[DllImport("OKDC.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static int RegServerCallback(byte[] userId, IntPtr lpCallbackFunc);

		[DllImport("OKDC.dll", CallingConvention = CallingConvention.Cdecl)]
		public extern static int UNRegServerCallback();

		/// <summary>
		/// Convert an instance with Marshal.GetFunctionPointerForDelegate for RegServerCallback and
		/// keep it referenced while registered, or the garbage collector may free it under the
		/// native caller.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void DelegateOKDCCallback(int recvLen, StringBuilder recvData);
	}
}

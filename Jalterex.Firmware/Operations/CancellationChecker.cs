/*
 * Reads the first offset bytes of a received buffer and decides whether the device sent a cancel
 * sequence made of the Cancel byte. Two bytes that are both Cancel give a plain cancellation
 * failure. Three bytes starting with two Cancel bytes give a failure whose reason is chosen by the
 * third byte. Everything else is a success carrying false.
 */
using System;
using Jalterex.Firmware.Conventions;
using Jalterex.Functional;

namespace Jalterex.Firmware.Operations
{
	public class CancellationChecker
	{
		private const byte Cancel = 0x18;

		public Result<bool> IsNotCanceled(byte[] buffer, int offset)
		{
			// Only the first offset bytes count, so trailing data in the buffer is ignored; offset
			// 0 gives an empty copy and falls through to success.
			var bytes = new byte[offset];
			Buffer.BlockCopy(buffer, 0, bytes, 0, offset);

			// Any pair other than exactly two Cancel bytes, such as one Cancel byte and one other
			// byte, counts as not canceled.
			if( bytes.Length == 2 )
			{
				if (bytes[0] != Cancel || bytes[1] != Cancel) return Result.Ok(false);
				return Result.Fail<bool>("Operation was canceled.");
			}

			// Example: bytes 0x18, 0x18, 0xF8 select the download timeout reason below.
			if( bytes.Length == 3 && bytes[0] == Cancel && bytes[1] == Cancel)
			{
				switch (bytes[2])
				{
					case 0x00: return Result.Fail<bool>("Operation was canceled. Reason: Operation aborted by user.");
					case 0xFF: return Result.Fail<bool>("Operation was canceled. Reason: Operation aborted by software.");
					case 0xFE: return Result.Fail<bool>("Operation was canceled. Reason: Failed to open fota file.");
					case 0xFD: return Result.Fail<bool>("Operation was canceled. Reason: Failed to create fota file.");
					case 0xFC: return Result.Fail<bool>("Operation was canceled. Reason: Invalid download requester (first) state.");
					case 0xFB: return Result.Fail<bool>("Operation was canceled. Reason: Failed to write to file.");
					case 0xFA: return Result.Fail<bool>("Operation was canceled. Reason: Failed to flush firmware file.");
					case 0xF9: return Result.Fail<bool>("Operation was canceled. Reason: Invalid download requester (second) state.");
					case 0xF8: return Result.Fail<bool>("Operation was canceled. Reason: File download timeout. No data received for 5 minutes.");
					case 0xF7: return Result.Fail<bool>("Operation was canceled. Reason: Failed, max error count reached.");
					case 0xF6: return Result.Fail<bool>("Operation was canceled. Reason: USB plugout.");
					case 0xF5: return Result.Fail<bool>("Operation was canceled. Reason: Failed to update fota file info.");
					case 0xF4: return Result.Fail<bool>("Operation was canceled. Reason: Invalid download requester (third) state.");
					case 0xF3: return Result.Fail<bool>("Operation was canceled. Reason: Failed to roll file pointer.");
					case 0xF2: return Result.Fail<bool>("Operation was canceled. Reason: Failed to read file.");
					case 0xF1: return Result.Fail<bool>("Operation was canceled. Reason: Failed to validate file. Bad file header detected.");
					case 0xF0: return Result.Fail<bool>("Operation was canceled. Reason: Failed to validate file header. Header ponter is null.");
					case 0xEF: return Result.Fail<bool>("Operation was canceled. Reason: Current and targer platform ID mismatch.");
					case 0xEE: return Result.Fail<bool>("Operation was canceled. Reason: Update to target FW version is not allowed.");
					case 0xED: return Result.Fail<bool>("Operation was canceled. Reason: Invalid query validation arguments.");
					// A third byte not listed above still fails, with an unknown reason.
					default: return Result.Fail<bool>("Operation was canceled. Reason: unknown");
				}
			}

			// Reached for lengths other than 2 or 3, and for three bytes without the two leading
			// Cancel bytes.
			return Result.Ok(false);
		}
	}
}

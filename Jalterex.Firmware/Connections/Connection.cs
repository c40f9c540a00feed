/*
 * Exchanges request and response bytes with a device over a stream and waits for the expected
 * reply. Each WritePacket overload writes its packet, then calls FillBuffer repeatedly to append
 * incoming bytes to a shared 1024-byte receive buffer until the decoded Buffer text meets its
 * condition. ExecuteWithTimeout or ExecuteWithTimeoutResult runs that loop against a delay. The
 * received bytes stay in the buffer until ClearBuffer resets the write position.
 */
using System;
using Microsoft.Runtime.CompilerServices;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Jalterex.Firmware.Conventions;
using Jalterex.Firmware.Operations;
using Jalterex.Firmware.Connections.Interfaces;
using Jalterex.Firmware.YModem;
using Jalterex.Functional;

namespace Jalterex.Firmware.Connections
{
	internal class Connection
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(Connection));
		/// <summary>
		/// Receive storage; only the first _offset bytes are valid data.
		/// </summary>
		private readonly byte[] _buffer = new byte[1024];
		private readonly Stream _stream;
		/// <summary>
		/// Count of valid bytes in _buffer and the index where the next read writes.
		/// </summary>
		private int _offset;

		public string Ack {
			get { return System.Text.Encoding.ASCII.GetString(new byte[] { 0x06 }); }
		}
						
		public string AckWithC
		{
			get { return System.Text.Encoding.ASCII.GetString(new byte[] { 0x06, 0x43}); }
		}

		public string CSequence
		{
			get { return new string('C', 4); }
		}

		public Connection(Stream stream)
		{
			_stream = stream;
		}

		public bool IsReady
		{
			get { return _stream.CanRead && _stream.CanWrite; }
		}

		/// <summary>
		/// Copies and ASCII-decodes the valid bytes on every call, so each wait-loop iteration
		/// decodes the whole received text again.
		/// </summary>
		public string Buffer
		{
			get
			{
				var data = new byte[_offset];
				System.Buffer.BlockCopy(_buffer, 0, data, 0, _offset);
				return System.Text.Encoding.ASCII.GetString(data);

			}
		}

		public async Task<bool> WritePacket(IRequestPacket packet, CancellationToken cancellationToken)
		{
			return await ExecuteWithTimeout(async token =>
			{
				var success = await WriteAsync(packet, token);
				if (!success)
				{
					return false;
				}
				// Waits for any byte at all; bytes left over from an earlier exchange end the wait
				// at once.
				while (string.IsNullOrEmpty(Buffer) && !token.IsCancellationRequested)
				{
					if (!await FillBuffer(token))
					{
						return false;
					}
				}
				if (token.IsCancellationRequested)
				{
					return false;
				}
				return true;
			}, Constants.WaitUARTBootModeTimeout, cancellationToken);
		}

		public async Task<bool> WritePacket(IRequestPacket packet, string expectedResponse, CancellationToken cancellationToken)
		{
			return await ExecuteWithTimeout(async token =>
			{
				var success = await WriteAsync(packet, token);

				if (!success)
				{
					return false;
				}
				
				// Bytes from earlier exchanges count toward the match until ClearBuffer is called.
				while (!Buffer.Contains(expectedResponse) && !token.IsCancellationRequested)
				{
					if (!await FillBuffer(token))
					{
						return false;
					}
				}

				if (token.IsCancellationRequested)
				{
					return false;
				}

				return true;
			}, Constants.WaitYModemPacketTimeout, cancellationToken);
		}

		public async Task<Result> WritePacket(PacketBuffer packet, string expectedResponse, CancellationToken cancellationToken)
		{
			return await ExecuteWithTimeoutResult(async token =>
			{
				var checker = new CancellationChecker();
				var success = await WriteAsync(packet, token);

				if (!success)
				{
					return Result.Fail("Failed to send packet");
				}

				while (!Buffer.Contains(expectedResponse) && !token.IsCancellationRequested)
				{
					if (!await FillBuffer(token))
					{
						return Result.Fail("Failed to send packet: No response");
					}

					// After each read, the received bytes are also passed to the checker, and its
					// failure result is returned unchanged.
					var result = checker.IsNotCanceled(_buffer, _offset);
					if (result.IsFailure)
					{
						return result;
					}
				}

				

				if (token.IsCancellationRequested)
				{
					return Result.Fail("Failed to send packet: Timeout");
				}

				return Result.Ok();
			}, Constants.WaitYModemPacketTimeout, cancellationToken);
		}

		private static async Task<Result> ExecuteWithTimeoutResult(Func<CancellationToken, Task<Result>> func, int timeout, CancellationToken cancellationToken)
		{
			using (var cts = new CancellationTokenSource())
			{
				// The function gets the inner token, not the caller's, so only this method's
				// timeout cancels the read loop.
				var task = func(cts.Token);

				// The delay is in milliseconds and completes early if the caller's token is
				// cancelled. In either case, an unfinished task is cancelled and reported as
				// failed.
				await TaskEx.WhenAny(task, TaskEx.Delay(timeout, cancellationToken));

				if (!task.IsCompleted)
				{
					cts.Cancel();
					return Result.Fail("Failed to send packet: Timeout");
				}
				
				return await task;
			}
		}


		private static async Task<bool> ExecuteWithTimeout(Func<CancellationToken, Task<bool>> func, int timeout, CancellationToken cancellationToken)
		{
			using (var cts = new CancellationTokenSource())
			{
				var task = func(cts.Token);

				await TaskEx.WhenAny(task, TaskEx.Delay(timeout, cancellationToken));

				if (!task.IsCompleted)
				{
					cts.Cancel();
					return false;
				}


				return await task;
			}
		}

		/// <summary>
		/// Only resets the position; the old bytes stay in the array but are no longer counted as
		/// data.
		/// </summary>
		public void ClearBuffer()
		{
			_offset = 0;
		}

		private async Task<bool> WriteAsync(IRequestPacket packet, CancellationToken cancellationToken)
		{
			// Any exception from the write is turned into a false result.
			var data = System.Text.Encoding.ASCII.GetBytes(packet.Request);
			try
			{
				await _stream.WriteAsync(data, 0, data.Length, cancellationToken);
				Log.DebugFormat("-->:{0}", packet.Request);
				return true;
			}
			catch (Exception)
			{
				return false;
			}

			
		}

		private async Task<bool> WriteAsync(PacketBuffer packet, CancellationToken cancellationToken)
		{
			try
			{
				await _stream.WriteAsync(packet.Buffer, 0, packet.Buffer.Length, cancellationToken);
				return true;
			}
			catch (Exception exception)
			{
				Log.ErrorFormat("Error sending packet: {0}", exception.Message);
				return false;
			}
		}

		private async Task<bool> FillBuffer(CancellationToken cancellationToken)
		{
			try
			{
				// When the buffer is full, writing starts again at 0 and the earlier text is
				// dropped. For example, with _offset at 1000 and a 24-byte read, _offset becomes
				// 1024, and the next call resets it to 0.
				if (_offset >= _buffer.Length) _offset = 0;
				var offset = _offset;
				var count = await _stream.ReadAsync(_buffer, _offset, _buffer.Length - _offset, cancellationToken);
				_offset = offset + count;

				// A zero-byte read means end of stream and is treated as failure, like an
				// exception.
				return count > 0;
			}
			catch (Exception exception)
			{
				Log.Error("FillBuffer", exception);
				return false;
			}
		}
	}
}

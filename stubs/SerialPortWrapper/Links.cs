// Stand-in for the SerialPortWrapper library: the links to a device (serial port, Bluetooth) that write
// commands and read replies over the link's Stream.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Jalterex.Functional;
using SerialPortWrapper.Commands;
using SerialPortWrapper.Response;

namespace SerialPortWrapper.Interfaces
{
    public interface ILink
    {
        bool Connected { get; }

        Stream Stream { get; }

        Task<Result> OpenConnection(string target, CancellationToken cancellationToken);

        Task CloseConnection();

        Task<Result> Flush(CancellationToken cancellationToken);

        Task<Result> WriteAsync(CommandBase command, CancellationToken cancellationToken);

        /// <summary>Reads a text reply: until the line has been quiet for a short while, or with a terminator, until the reply ends with it.</summary>
        Task<Maybe<ResponseBase>> ReadAsync(CancellationToken cancellationToken, byte[] terminator = null);

        /// <summary>Reads the binary frame that starts with the protocol id and the request id.</summary>
        Task<Maybe<ResponseBase>> ReadAsync(byte[] protocolId, byte[] requestId, CancellationToken cancellationToken);
    }
}

namespace SerialPortWrapper.Links
{
    using SerialPortWrapper.Interfaces;

    public abstract class LinkBase : ILink
    {
        private const int HeaderLength = 12;

        /// <summary>How long the line stays quiet (ms) before a reply without a terminator counts as complete.</summary>
        private const int QuietTime = 30;

        private readonly List<byte> _received = new List<byte>();
        private readonly byte[] _buffer = new byte[4096];
        private Task<int> _pendingRead;
        private CancellationTokenSource _stopRead;
        private Stream _port;

        public bool Connected => _port != null;

        /// <summary>The port, for a caller that reads it itself: reads first hand over what the link has received or its read still
        /// pending on the port takes, then read the port.</summary>
        public Stream Stream => Connected ? new PortView(_port, this) : null;

        protected abstract Stream Open(string target);

        public Task<Result> OpenConnection(string target, CancellationToken cancellationToken)
        {
            try
            {
                _port = Open(target);
                _received.Clear();
                _pendingRead = null;
                return Task.FromResult(Result.Ok());
            }
            catch (Exception e)
            {
                return Task.FromResult(Result.Fail("Failed to open " + target + ": " + e.Message));
            }
        }

        public Task CloseConnection()
        {
            _port?.Dispose();
            _port = null;
            _pendingRead = null;
            return Task.FromResult(true);
        }

        public Task<Result> Flush(CancellationToken cancellationToken)
        {
            _received.Clear();
            return Task.FromResult(Connected ? Result.Ok() : Result.Fail("Not connected"));
        }

        public async Task<Result> WriteAsync(CommandBase command, CancellationToken cancellationToken)
        {
            if (!Connected)
            {
                return Result.Fail("Not connected");
            }

            try
            {
                var bytes = command.ToBytes();
                await _port.WriteAsync(bytes, 0, bytes.Length, cancellationToken).ConfigureAwait(false);
                return Result.Ok();
            }
            catch (Exception e)
            {
                return Result.Fail("Failed to write " + command.CommandText + ": " + e.Message);
            }
        }

        public async Task<Maybe<ResponseBase>> ReadAsync(CancellationToken cancellationToken, byte[] terminator = null)
        {
            while (_received.Count == 0 || (terminator != null && !EndsWith(terminator)))
            {
                if (!await ReceiveAsync(cancellationToken).ConfigureAwait(false))
                {
                    return Maybe<ResponseBase>.None;
                }
            }

            while (terminator == null && await ReceiveAsync(cancellationToken, QuietTime).ConfigureAwait(false))
            {
            }

            return Take(_received.Count);
        }

        public async Task<Maybe<ResponseBase>> ReadAsync(byte[] protocolId, byte[] requestId, CancellationToken cancellationToken)
        {
            var start = protocolId.Concat(requestId).ToArray();
            while (true)
            {
                var index = IndexOf(start);
                if (index > 0)
                {
                    _received.RemoveRange(0, index);
                }

                if (index >= 0 && _received.Count >= HeaderLength)
                {
                    var length = HeaderLength + ((_received[10] << 8) | _received[11]) + 2;
                    if (_received.Count >= length)
                    {
                        return Take(length);
                    }
                }

                if (!await ReceiveAsync(cancellationToken).ConfigureAwait(false))
                {
                    return Maybe<ResponseBase>.None;
                }
            }
        }

        /// <summary>Reads for <see cref="Stream"/>: what the link has received, else the next bytes from the port (0: the link ended).</summary>
        internal async Task<int> HandOverAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            if (_received.Count == 0 && !await ReceiveAsync(cancellationToken).ConfigureAwait(false))
            {
                return 0;
            }

            var taken = Math.Min(count, _received.Count);
            _received.CopyTo(0, buffer, offset, taken);
            _received.RemoveRange(0, taken);
            return taken;
        }

        /// <summary>Waits for the next bytes, at most <paramref name="wait"/> ms (false: none came, or the link ended). A read the caller
        /// stopped waiting for is kept for the next call; one the wait ran out on is cancelled (where the stream stops on its token).</summary>
        private async Task<bool> ReceiveAsync(CancellationToken cancellationToken, int wait = Timeout.Infinite)
        {
            if (!Connected)
            {
                return false;
            }

            if (_pendingRead == null || _pendingRead.IsCanceled || _pendingRead.IsFaulted)
            {
                _stopRead = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                _pendingRead = _port.ReadAsync(_buffer, 0, _buffer.Length, _stopRead.Token);
            }

            await Task.WhenAny(_pendingRead, Task.Delay(wait, cancellationToken)).ConfigureAwait(false);
            cancellationToken.ThrowIfCancellationRequested();
            if (!_pendingRead.IsCompleted)
            {
                _stopRead.Cancel();
                return false;
            }

            var read = _pendingRead;
            _pendingRead = null;
            int count;
            try
            {
                count = await read.ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // stopped by an earlier wait that ran out: read anew
                return await ReceiveAsync(cancellationToken, wait).ConfigureAwait(false);
            }
            catch (Exception)
            {
                return false;
            }

            _received.AddRange(_buffer.Take(count));
            return count > 0;
        }

        private bool EndsWith(byte[] terminator) =>
            _received.Count >= terminator.Length && _received.Skip(_received.Count - terminator.Length).SequenceEqual(terminator);

        private int IndexOf(byte[] start)
        {
            for (var i = 0; i + start.Length <= _received.Count; i++)
            {
                if (_received.Skip(i).Take(start.Length).SequenceEqual(start))
                {
                    return i;
                }
            }

            return -1;
        }

        private Maybe<ResponseBase> Take(int count)
        {
            var bytes = _received.Take(count).ToArray();
            _received.RemoveRange(0, count);
            return new ResponseDefault(bytes);
        }
    }

    /// <summary>A view of a stream: closing it leaves the stream open. Writes go to the stream; reads too or, where a link is
    /// given, through the link.</summary>
    internal sealed class PortView : Stream
    {
        private readonly Stream _inner;
        private readonly LinkBase _link;

        public PortView(Stream inner, LinkBase link)
        {
            _inner = inner;
            _link = link;
        }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => true;

        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count) => ReadAsync(buffer, offset, count).GetAwaiter().GetResult();

        public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) =>
            _link == null ? _inner.ReadAsync(buffer, offset, count, cancellationToken) : _link.HandOverAsync(buffer, offset, count, cancellationToken);

        public override void Write(byte[] buffer, int offset, int count) => _inner.Write(buffer, offset, count);

        public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) =>
            _inner.WriteAsync(buffer, offset, count, cancellationToken);

        public override void Flush() => _inner.Flush();

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();
    }
}

namespace SerialPortWrapper.Links.SerialPortLink
{
    using System.Collections.Concurrent;
    using System.IO.Ports;

    /// <summary>A link over a serial port opened by name; a stream attached under a port name stands for that port.</summary>
    public class SerialPortLink : LinkBase
    {
        private static readonly ConcurrentDictionary<string, Func<Stream>> Attached = new ConcurrentDictionary<string, Func<Stream>>();

        /// <summary>Makes the link use <paramref name="stream"/> when the port <paramref name="portName"/> is opened.</summary>
        public static void Attach(string portName, Stream stream) => Attached[portName] = () => stream;

        /// <summary>Makes the link call <paramref name="open"/> each time the port <paramref name="portName"/> is opened.</summary>
        public static void Attach(string portName, Func<Stream> open) => Attached[portName] = open;

        protected override Stream Open(string target)
        {
            if (Attached.TryGetValue(target, out var open))
            {
                return new PortView(open(), null);
            }

            var port = new SerialPort(target, 115200);
            port.Open();
            return port.BaseStream;
        }
    }
}

namespace SerialPortWrapper.Links.BlueToothLink
{
    using InTheHand.Net;
    using InTheHand.Net.Bluetooth;
    using InTheHand.Net.Sockets;

    /// <summary>A link over the serial port service of a Bluetooth device, addressed by its Bluetooth address.</summary>
    public class BlueToothLink : LinkBase
    {
        protected override Stream Open(string target)
        {
            var client = new BluetoothClient();
            client.Connect(BluetoothAddress.Parse(target), BluetoothService.SerialPort);
            return client.GetStream();
        }
    }
}

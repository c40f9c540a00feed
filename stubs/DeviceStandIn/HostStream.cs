// Part of the device stand-in: the host's end of an in-memory link to FmbDevice. Writes go to the device;
// reads wait for the device's replies (an async read until its token is cancelled).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace DeviceStandIn
{
    public class HostStream : Stream
    {
        private readonly FmbDevice _device;
        private readonly Queue<byte> _replies = new Queue<byte>();
        private readonly SemaphoreSlim _available = new SemaphoreSlim(0);

        internal HostStream(FmbDevice device)
        {
            _device = device;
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

        internal void Push(byte[] bytes)
        {
            lock (_replies)
            {
                foreach (var b in bytes)
                {
                    _replies.Enqueue(b);
                }
            }

            _available.Release();
        }

        public override void Write(byte[] buffer, int offset, int count) => _device.Receive(buffer, offset, count);

        public override int Read(byte[] buffer, int offset, int count) => ReadAsync(buffer, offset, count, CancellationToken.None).Result;

        public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            while (true)
            {
                var read = TryTake(buffer, offset, count);
                if (read > 0)
                {
                    return read;
                }

                await _available.WaitAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The token is ignored here, so the bytes go to the device at once even when it is already
        /// cancelled. Stream's own WriteAsync instead returns a cancelled task in that case without
        /// writing.
        /// </summary>
        public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            Write(buffer, offset, count);
            return Task.CompletedTask;
        }

        private int TryTake(byte[] buffer, int offset, int count)
        {
            lock (_replies)
            {
                var read = 0;
                while (read < count && _replies.Count > 0)
                {
                    buffer[offset + read++] = _replies.Dequeue();
                }

                return read;
            }
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();
    }
}

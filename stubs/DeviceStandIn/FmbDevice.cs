// Stand-in for an FMB tracker device (no hardware here): it keeps its own state and answers the
// configurator's protocols on a Stream. The host writes requests to Stream and reads the replies from it.
// Each protocol lives in its own part of this class and registers itself in the constructor.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DeviceStandIn
{
    public partial class FmbDevice
    {
        private readonly object _sync = new object();
        private readonly List<byte> _input = new List<byte>();
        private readonly Dictionary<string, Func<string, string>> _textCommands = new Dictionary<string, Func<string, string>>();
        private readonly List<Func<List<byte>, int>> _frameHandlers = new List<Func<List<byte>, int>>();

        public FmbDevice()
        {
            Stream = new HostStream(this);
            RegisterConfiguration();
            RegisterSecurity();
            RegisterStatus();
            RegisterFirmware();
        }

        /// <summary>The host's end of the link.</summary>
        public HostStream Stream { get; }

        /// <summary>Every text line the device has received, in order.</summary>
        public List<string> ReceivedLines { get; } = new List<string>();

        /// <summary>When set, every byte the host writes goes to it first; it returns how many it used (0: wait for more).</summary>
        protected Func<List<byte>, int> RawHandler { get; set; }

        partial void RegisterConfiguration();

        partial void RegisterSecurity();

        partial void RegisterStatus();

        partial void RegisterFirmware();

        /// <summary>Answers the text command that starts with <paramref name="prefix"/>; the handler gets the rest of the line and returns the reply (null: no reply).</summary>
        protected void OnText(string prefix, Func<string, string> handler) => _textCommands[prefix] = handler;

        /// <summary>A handler of binary frames: it returns how many bytes of the input it used, 0 when the input is not its frame or not complete.</summary>
        protected void OnFrame(Func<List<byte>, int> handler) => _frameHandlers.Add(handler);

        protected void Send(string text) => Send(Encoding.ASCII.GetBytes(text));

        protected void Send(byte[] bytes) => Stream.Push(bytes);

        internal void Receive(byte[] buffer, int offset, int count)
        {
            lock (_sync)
            {
                for (var i = 0; i < count; i++)
                {
                    _input.Add(buffer[offset + i]);
                }

                while (_input.Count > 0 && Process())
                {
                }
            }
        }

        private bool Process()
        {
            if (RawHandler != null)
            {
                return Consume(RawHandler(_input));
            }

            foreach (var handler in _frameHandlers)
            {
                if (Consume(handler(_input)))
                {
                    return true;
                }
            }

            var end = _input.FindIndex(b => b == '\r' || b == '\n');
            if (end < 0)
            {
                return false;
            }

            var line = Encoding.ASCII.GetString(_input.GetRange(0, end).ToArray());
            _input.RemoveRange(0, end + 1);
            if (line.Length > 0)
            {
                ReceivedLines.Add(line);
                Answer(line);
            }

            return true;
        }

        private bool Consume(int used)
        {
            if (used <= 0)
            {
                return false;
            }

            _input.RemoveRange(0, Math.Min(used, _input.Count));
            return true;
        }

        private void Answer(string line)
        {
            string prefix = null;
            foreach (var candidate in _textCommands.Keys)
            {
                if (line.StartsWith(candidate, StringComparison.Ordinal) && (prefix == null || candidate.Length > prefix.Length))
                {
                    prefix = candidate;
                }
            }

            var reply = prefix == null ? null : _textCommands[prefix](line.Substring(prefix.Length));
            if (reply != null)
            {
                Send(reply);
            }
        }
    }
}

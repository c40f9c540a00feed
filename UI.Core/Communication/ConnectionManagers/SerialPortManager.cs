/*
 * Supplies a serial port link and its read timeout to ConnectionManagerBase, which drives every
 * command through these two members.
 */
using SerialPortWrapper;
using SerialPortWrapper.Commands;
using SerialPortWrapper.Interfaces;
using SerialPortWrapper.Links.SerialPortLink;
using SerialPortWrapper.Response;
using System.Threading;
using Jalterex.Functional;
using UI.Core.Communication.Commands.AdvancedCommands;
using UI.Core.Communication.Events;
using UI.Core.Communication.Interfaces;
using UI.Core.Communication.Responses.AdvancedResponses;

namespace UI.Core.Communication.ConnectionManagers
{
    public class SerialPortManager : ConnectionManagerBase
    {
        #region Private fields
        private ILink _link;
        #endregion

        #region Public properties
        /// <summary>
        /// Created lazily on first access and then reused, so all commands share one link instance.
        /// </summary>
        public override ILink Link { get { return _link ?? (_link = new SerialPortLink()); } }

        public override int Timeout { get { return 10000; } }
        #endregion
    }
}

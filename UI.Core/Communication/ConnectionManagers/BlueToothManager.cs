/*
 * Supplies the Bluetooth link and its read timeout to ConnectionManagerBase, which uses Link and
 * Timeout for every command it sends.
 */
namespace UI.Core.Communication.ConnectionManagers
{
    using SerialPortWrapper.Interfaces;
    using SerialPortWrapper.Links.BlueToothLink;
    using UI.Core.Communication.Events;
    using UI.Core.Communication.Interfaces;

    public class BlueToothManager : ConnectionManagerBase
    {
        #region Private fields
        private ILink _link;
        #endregion

        #region Public properties
        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public override ILink Link { get { return _link ?? (_link = new BlueToothLink()); } }

        public override int Timeout { get { return 15000; } }
        #endregion
    }
}

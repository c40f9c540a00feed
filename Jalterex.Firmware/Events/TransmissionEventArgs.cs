/*
 * Carries one transmission notification: the state reached, the transmission type and a progress
 * value that defaults to 0; all are fixed at construction.
 */
using Jalterex.Firmware.Conventions;

namespace Jalterex.Firmware.Events
{
	public class TransmissionEventArgs
	{
		public TransmissionEventArgs( TransmissionState transmissionState, TransmissionType type, int progress = 0 )
		{
			TransmissionState = transmissionState;
			Progress = progress;
			TransmissionType = type;
		}

		public TransmissionState		TransmissionState	{ get; private set; }
		public TransmissionType			TransmissionType	{ get; private set; }
		public int						Progress			{ get; private set; }
	}
}

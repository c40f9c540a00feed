/*
 * Reads the frame's payload as a signed byte that gives the count of additional responses.
 */
using SerialPortWrapper;

namespace UI.Core.Communication.Responses.AdvancedResponses
{
	internal class AckResponse : AdvancedResponse
	{
		public AckResponse(byte[] bytes) : base(bytes)
		{
		}

		public int AdditionalResponses => EndianBitConverter.ToSByte(Payload);
	}
}

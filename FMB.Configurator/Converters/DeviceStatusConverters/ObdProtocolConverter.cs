/*
 * One-way converter that replaces a numeric OBD protocol code in an InternalStatus with a readable
 * protocol name, keeping the status name. Null input or an object that is not an InternalStatus
 * gives UnsetValue, and ConvertBack is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using log4net;
using System.Globalization;
using FMB.Configurator.DeviceInternalStatuses;
using FMB.Portation;

namespace FMB.Configurator.Converters.DeviceStatusConverters
{
    public class ObdProtocolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return DependencyProperty.UnsetValue;

            var internalStatus = value as InternalStatus;
            if (internalStatus == null) return DependencyProperty.UnsetValue;

            // This default text stays when the value is null, is not an integer, or is a code
            // outside 1 to 9, so both 0 and 10 read "Not detected".
            var protocolName = "Not detected";
            if (internalStatus.Value != null)
            {
                var protocolCode = 0;
                // Parsing uses the value's string form, so both the text "6" and a boxed 6 select
                // the 11-bit ID, 500 kbaud CAN label.
                if (int.TryParse(internalStatus.Value.ToString(), out protocolCode))
                {
                    switch (protocolCode)
                    {
                        case 1: protocolName = "SAE J1850 PWM (41.6 kbaud)"; break;
                        case 2: protocolName = "SAE J1850 VPW (10.4 kbaud)"; break;
                        case 3: protocolName = "ISO 9141-2 (5 baud init, 10.4 kbaud)"; break;
                        case 4: protocolName = "ISO 14230-4 KWP (5 baud init, 10.4 kbaud)"; break;
                        case 5: protocolName = "ISO 14230-4 KWP (fast init, 10.4 kbaud)"; break;
                        case 6: protocolName = "ISO 15765-4 CAN (11 bit ID, 500 kbaud)"; break;
                        case 7: protocolName = "ISO 15765-4 CAN (29 bit ID, 500 kbaud)"; break;
                        case 8: protocolName = "ISO 15765-4 CAN (11 bit ID, 250 kbaud)"; break;
                        case 9: protocolName = "ISO 15765-4 CAN (29 bit ID, 250 kbaud)"; break;
                        default: protocolName = "Not detected"; break;
                    }
                }
            }
            // The two-argument constructor is used here, so only the name and the protocol text go
            // to the new status.
            return new InternalStatus(internalStatus.Name, protocolName);

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

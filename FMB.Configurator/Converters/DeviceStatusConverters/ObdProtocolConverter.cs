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

            var genVehicleParam = "Not detected";
            if (internalStatus.Value != null)
            {
                var genVehicleParamInt = 0;
                if (int.TryParse(internalStatus.Value.ToString(), out genVehicleParamInt))
                {
                    switch (genVehicleParamInt)
                    {
                        case 1: genVehicleParam = "SAE J1850 PWM (41.6 kbaud)"; break;
                        case 2: genVehicleParam = "SAE J1850 VPW (10.4 kbaud)"; break;
                        case 3: genVehicleParam = "ISO 9141-2 (5 baud init, 10.4 kbaud)"; break;
                        case 4: genVehicleParam = "ISO 14230-4 KWP (5 baud init, 10.4 kbaud)"; break;
                        case 5: genVehicleParam = "ISO 14230-4 KWP (fast init, 10.4 kbaud)"; break;
                        case 6: genVehicleParam = "ISO 15765-4 CAN (11 bit ID, 500 kbaud)"; break;
                        case 7: genVehicleParam = "ISO 15765-4 CAN (29 bit ID, 500 kbaud)"; break;
                        case 8: genVehicleParam = "ISO 15765-4 CAN (11 bit ID, 250 kbaud)"; break;
                        case 9: genVehicleParam = "ISO 15765-4 CAN (29 bit ID, 250 kbaud)"; break;
                        default: genVehicleParam = "Not detected"; break;
                    }
                }
            }
            return new InternalStatus(internalStatus.Name, genVehicleParam);

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

using System;
using System.Collections.Generic;
using DraveFen.SDK.DraveFenIO;
using Sdk = DraveFen.SDK.DraveFenIO.DraveFenIO;

namespace Example
{
    /// <summary>
    /// What a caller of the SDK does: lists the ports, opens a handle, opens the saved file named
    /// on the command line, reads its info, readings and statistics, and saves it again beside it
    /// (as &lt;file&gt;.saved). Each call's result code is printed with what came back.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: mono Example.exe <saved logger file>");
                return 2;
            }

            // The logger's cradle is a USB port; a serial scan would open every serial port.
            List<PortInfo> ports = new List<PortInfo>();
            int count = 0;
            Print("LT_GetPortInfo(USB)", Sdk.LT_GetPortInfo(ports, ref count, COMMPORT_TYPE.USB), count + " port(s)");
            foreach (PortInfo port in ports)
            {
                Console.WriteLine("    " + port.PortType + " " + port.Description + " " + port.SerialNumber);
            }

            DraveFenHandle handle = Sdk.LT_OpenAccess();
            Console.WriteLine("LT_OpenAccess: handle " + handle.HandleID + ", Version() \"" + Sdk.Version() + "\"");

            ERROR_CODES code = Sdk.LT_OpenPath(handle, args[0]);
            Print("LT_OpenPath " + args[0], code, string.Empty);

            ProductInfo info = new ProductInfo();
            code = Sdk.LT_GetInfo(handle, ref info);
            Print("LT_GetInfo", code, "serial \"" + info.SerialNumber + "\", model " + info.DeviceModel + ", version \"" + info.Version + "\"");

            code = Sdk.LT_GetData(handle, ref info);
            Print("LT_GetData", code, info.NumOfReadings + " reading(s), " + info.Readings.Count + " held, first " + info.FirstReading + ", last " + info.LastReading);

            code = Sdk.LT_GenerateStatistics(handle, ref info, false);
            Print("LT_GenerateStatistics", code, "version \"" + info.Version + "\", " + info.Sensors.Count + " sensor(s)");
            foreach (ProductSensor sensor in info.Sensors)
            {
                foreach (Statistics statistic in sensor.Statistics)
                {
                    Console.WriteLine("    sensor " + sensor.Identifier + " " + statistic.Type + ": lowest " + statistic.Lowest + ", highest " + statistic.Highest + ", average " + statistic.Average + ", MKT " + statistic.MKT);
                }
            }

            code = Sdk.LT_SaveData(handle, args[0] + ".saved");
            Print("LT_SaveData " + args[0] + ".saved", code, string.Empty);

            Sdk.LT_Close(handle);
            return 0;
        }

        /// <summary>
        /// SUCCESS shares its value with NONE, NO_ERROR and USB_OK, so it is named here.
        /// </summary>
        private static void Print(string call, ERROR_CODES code, string result)
        {
            string name = code == ERROR_CODES.SUCCESS ? "SUCCESS" : code.ToString();
            Console.WriteLine(call + ": " + name + " (0x" + ((int)code).ToString("X8") + ") " + result);
        }
    }
}

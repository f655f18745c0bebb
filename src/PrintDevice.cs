/*
 * Answers two questions about the local machine through static helpers: whether a printer with a
 * given name is installed, and whether a TCP listener already holds a given port.
 */
using System;
using System.Drawing.Printing;
using System.Net;
using System.Net.NetworkInformation;

namespace printer
{
    class PrintDevice
    {
        /// <summary>
        /// 查找打印机
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool FindPrinter(string name)
        {
            // Compares each installed printer name with an exact, case-sensitive string match and
            // stops at the first hit, so a name differing only in case returns false.
            for(int i = 0; i < PrinterSettings.InstalledPrinters.Count; i++)
            {
                if (PrinterSettings.InstalledPrinters[i].ToString().Equals(name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 使用状态
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public static bool PortInUse(int port)
        {
            bool inUse = false;

            // Only active TCP listeners are inspected, on any local address, so a port used only
            // by UDP or by an outgoing connection reads as free.
            IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] ipEndPoints = ipProperties.GetActiveTcpListeners();

            foreach (IPEndPoint endPoint in ipEndPoints)
            {
                if (endPoint.Port == port)
                {
                    inUse = true;
                    break;
                }
            }
            return inUse;
        }
    }
}

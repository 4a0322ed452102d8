/*
 * Finds serial port names by querying WMI for Plug and Play devices of one device class whose
 * DeviceID starts with one of a list of patterns. SearchPatterns builds that list once, when the
 * service singleton is constructed, from a file in the application directory or else a single
 * built-in pattern. Port names are cut from each device's caption; only when the WMI query fails
 * are they merged with the names the framework's SerialPort class reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;

namespace UI.Core.DiscoveringServices.Serial
{
    static class SearchPatterns
    {
        /// <summary>
        /// Read from the application's base directory, one pattern per line.
        /// </summary>
        const string FilterFile = "UsbCom.ini";
        const string DefaultVidPid = "USB\\\\VID_0E8D&PID_0023&MI_00";

        public static List<string> Create()
        {
            var filters = new List<string>();

            string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FilterFile);

            if (File.Exists(fileName))
            {
                foreach (string filter in File.ReadLines(fileName))
                {
                    // Turns file wildcards into WQL LIKE wildcards and doubles backslashes for the
                    // WQL string literal, so a line ABC\DEF* becomes ABC\\DEF%. An empty line
                    // yields an empty pattern, which with the query's trailing % matches every
                    // device of the class.
                    filters.Add(filter.Replace("*", "%").Replace("\\", "\\\\"));
                }
            }
            else
            {
                // Already written in WQL form, with doubled backslashes.
                filters.Add(DefaultVidPid);
            }

            return filters;
        }
    }

    public sealed class SerialPortDiscoveringServiceBase : DiscoveringServiceBase
    {
        private const string DefaultClassGuid = "{4d36e978-e325-11ce-bfc1-08002be10318}";

        static SerialPortDiscoveringServiceBase _default;

        readonly List<string> _searchPatterns;

        private SerialPortDiscoveringServiceBase() : base(ConnectionType.Serial)
        {
            _searchPatterns = SearchPatterns.Create();
        }

        /// <summary>
        /// Created on first access; the pattern file is read then and not again.
        /// </summary>
        public static SerialPortDiscoveringServiceBase Default => _default ?? (_default = new SerialPortDiscoveringServiceBase());

        protected override Task<HashSet<string>> DiscoverDeviceListCore(CancellationToken cancellationToken)
        {
            // Runs the blocking WMI work on the thread pool; the token only prevents the work if
            // it is cancelled before the work starts.
            return Task.Run(() => DiscoverSerialPorts(), cancellationToken);
        }

        private HashSet<string> DiscoverSerialPorts()
        {
            // Case-insensitive, so COM5 and com5 count once.
            var addresses = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            try
            {
                foreach (string pattern in _searchPatterns)
                {
                    // The trailing % makes each pattern a prefix match; single quotes in a pattern
                    // are escaped so they can't end the literal.
                    string query = $@"SELECT * FROM Win32_PnPEntity WHERE ClassGuid='{DefaultClassGuid}' AND DeviceID LIKE '{pattern.Replace("'", "\\'")}%'";
                    using (var searcher = new ManagementObjectSearcher(@"root\CIMV2", query))
                    {
                        foreach (var port in searcher.Get().Cast<ManagementObject>())
                        {
                            string caption = port["Caption"].ToString();
                            // A caption such as USB Serial Device (COM5) yields COM5 from its last
                            // parentheses; captions without a matching ( ) pair are skipped.
                            int openIndex = caption.LastIndexOf('(');
                            int closeIndex = caption.LastIndexOf(')');
                            if (openIndex >= 0 && closeIndex >= 0 && closeIndex >= openIndex)
                            {
                                string portName = caption.Substring(openIndex + 1, closeIndex - openIndex - 1);
                                addresses.Add(portName);
                            }
                        }
                    }
                }

                // Returning here means the fallback below runs only after a WMI failure, and then
                // adds to whatever addresses were found before it.
                return addresses;
            }
            catch (Exception ex)
            {
                Log.Error("Failed to get OS ports", ex);
            }

            try
            {
                addresses.UnionWith(SerialPort.GetPortNames());
            }
            catch (Exception ex)
            {
                Log.Error("Failed to get Serial ports", ex);
            }

            return addresses;
        }
    }
}

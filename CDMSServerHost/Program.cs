// The middleware program: publishes DBManager as RDBManager on tcp 8085 and http 8086, the addresses
// CGlobal.GetTCPRemotingDBManager/GetHTTPRemotingDBManager and CDMS.GetTCPRemotingDBManager ask for,
// runs until Ctrl+C at its terminal (Mono handles SIGINT only with a terminal; without one SIGINT just ends it),
// and then raises CDMSServerHostEvent.OnServiceStop.
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Server;

namespace CDMSServerHost
{
    static class Program
    {
        static void Main()
        {
            // A channel chains its sinks onto the providers it gets, so each channel gets its own.
            ChannelServices.RegisterChannel(new TcpChannel(new Hashtable { { "port", 8085 } }, new BinaryClientFormatterSinkProvider(), ServerFormatter()), false);
            ChannelServices.RegisterChannel(new HttpChannel(new Hashtable { { "port", 8086 } }, new BinaryClientFormatterSinkProvider(), ServerFormatter()), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(DBManager), "RDBManager", WellKnownObjectMode.SingleCall);
            Console.WriteLine("CDMSServerHost: RDBManager on tcp 8085 and http 8086; Ctrl+C stops.");

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            if (CDMSServerHostEvent.OnServiceStop != null)
                CDMSServerHostEvent.OnServiceStop();
            Console.WriteLine("CDMSServerHost: stopped.");
        }

        static BinaryServerFormatterSinkProvider ServerFormatter()
        {
            return new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
        }
    }
}

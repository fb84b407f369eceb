using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Lorvator.Utility
{
    /// <summary>
    /// Local WCF endpoints: net.pipe as written; under Mono, whose net.pipe channels take no calls,
    /// the same path over net.tcp on localhost (ports from TcpPort on). Called by both the host and the client side.
    /// </summary>
    public static class LocalPipe
    {
        public static int TcpPort = 8731;

        public static bool OnMono { get { return Type.GetType("Mono.Runtime") != null; } }

        /// <summary>
        /// The pipe services, each on its own port from TcpPort on (a Mono process cannot open two
        /// hosts on one port); any other path uses TcpPort. The third port is 038's AcademicBenchmark service's (8733 by default).
        /// </summary>
        private static readonly string[] Paths = { "ConnectService", "Lorvator.Services/LorvatorService", "AcademicBenchmarkService", "QuavoRia" };

        public static string Address(string pipeUrl)
        {
            if (!OnMono)
                return pipeUrl;
            string path = pipeUrl.Replace("net.pipe://localhost/", "");
            return "net.tcp://localhost:" + (TcpPort + Math.Max(0, Array.IndexOf(Paths, path))) + "/" + path;
        }

        /// <summary>
        /// The tcp binding takes over the pipe binding's message size and reader quotas.
        /// </summary>
        public static Binding Binding(NetNamedPipeBinding pipe)
        {
            if (!OnMono)
                return pipe;
            NetTcpBinding tcp = new NetTcpBinding(SecurityMode.None);
            tcp.MaxReceivedMessageSize = pipe.MaxReceivedMessageSize;
            tcp.MaxBufferSize = (int)Math.Min(pipe.MaxReceivedMessageSize, int.MaxValue);
            tcp.MaxBufferPoolSize = pipe.MaxBufferPoolSize;
            pipe.ReaderQuotas.CopyTo(tcp.ReaderQuotas);
            return tcp;
        }
    }
}

using System;
using System.ServiceModel;
using System.Xml.Linq;

namespace Lorvator.Standards.AcademicBenchmarkService
{
    /// <summary>
    /// Client of IAcademicBenchmarkService at the address in Settings.AcademicBenchmarkServiceUrl.
    /// </summary>
    public partial class AcademicBenchmarkServiceClient : ClientBase<IAcademicBenchmarkService>
    {
        public AcademicBenchmarkServiceClient() :
                base(BindingFor(Properties.Settings.Default.AcademicBenchmarkServiceUrl), new EndpointAddress(Properties.Settings.Default.AcademicBenchmarkServiceUrl))
        {
        }

        /// <summary>
        /// The binding of the address's scheme: net.tcp (without security) or http. Mono's WCF loses
        /// replies over http now and then; net.tcp on localhost carries them.
        /// </summary>
        public static System.ServiceModel.Channels.Binding BindingFor(string address)
        {
            if (address.StartsWith("net.tcp:", StringComparison.OrdinalIgnoreCase))
                return new NetTcpBinding(SecurityMode.None);
            return new BasicHttpBinding();
        }

        public XElement Search(string country, string authority, string[] keywords, string[] domains, string[] ages)
        {
            return base.Channel.Search(country, authority, keywords, domains, ages);
        }

        public XElement Target(Guid standardID, Guid[] targetDocs)
        {
            return base.Channel.Target(standardID, targetDocs);
        }

        public XElement PredictAsset(string assetID, string authority, int maxResults, string[] ages)
        {
            return base.Channel.PredictAsset(assetID, authority, maxResults, ages);
        }
    }
}

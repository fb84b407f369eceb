// Stands in for the AcademicBenchmark standards web service (IAcademicBenchmarkService of 038), which
// cannot be had: a WCF host on a loopback address that answers Browse, Search, Target and
// PredictAsset from the standards documents it is given, in the ab_rsp/itms/itm form that
// StandardMappingForm reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml;
using System.Xml.Linq;
using Lorvator.Standards;
using Lorvator.Standards.AcademicBenchmarkService;

namespace AcademicBenchmarkService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, UseSynchronizationContext = false)]
    public class AcademicBenchmarkServiceStandIn : IAcademicBenchmarkService
    {
        private readonly List<XmlDocument> documents = new List<XmlDocument>();
        private readonly Dictionary<string, string[]> assets = new Dictionary<string, string[]>();
        private ServiceHost host;

        /// <summary>A standards document: its root id is the document ID, STATE/@code its authority.</summary>
        public void AddStandards(XmlDocument document) { documents.Add(document); }

        /// <summary>The keywords that PredictAsset aligns the asset (a category) by.</summary>
        public void AddAsset(string assetID, params string[] keywords) { assets[assetID] = keywords; }

        /// <summary>Starts answering at a loopback address such as net.tcp://localhost:8733/AcademicBenchmarkService.</summary>
        public void Start(string address)
        {
            host = new ServiceHost(this);
            host.AddServiceEndpoint(typeof(IAcademicBenchmarkService), AcademicBenchmarkServiceClient.BindingFor(address), address);
            host.Open();
        }

        public void Stop() { host.Close(); }

        private class Topic
        {
            public Guid ID, Document;
            public string Authority, Text;
        }

        private IEnumerable<Topic> Topics()
        {
            foreach (XmlDocument doc in documents)
            {
                XmlNode state = doc.SelectSingleNode("//STATE/@code");
                XmlAttribute docID = doc.DocumentElement.Attributes["id"];
                foreach (XmlNode topic in doc.SelectNodes("//TOPIC[@id]"))
                    yield return new Topic
                    {
                        ID = new Guid(topic.Attributes["id"].Value),
                        Document = docID == null ? Guid.Empty : new Guid(docID.Value),
                        Authority = state == null ? null : state.Value,
                        Text = string.Concat(topic.ChildNodes.OfType<XmlText>().Select(t => t.Value)).Trim()
                    };
            }
        }

        private static bool InAuthority(Topic topic, string authority)
        {
            return string.IsNullOrEmpty(authority) || string.Equals(topic.Authority, authority, StringComparison.OrdinalIgnoreCase);
        }

        private static XElement Response(IEnumerable<Topic> topics, int maxResults)
        {
            if (maxResults > 0) topics = topics.Take(maxResults);
            return new XElement("ab_rsp", new XElement("itms", topics.Select(t =>
                new XElement("itm", new XAttribute("guid", t.ID.ToString().ToUpper()), new XAttribute("rel", 1), new XComment(t.Text.Replace("--", "-"))))));
        }

        public XElement Browse(string authority)
        {
            return Response(Topics().Where(t => InAuthority(t, authority)), 0);
        }

        public XElement BrowseWithGuid(string authority, Guid guid)
        {
            return Response(Topics().Where(t => InAuthority(t, authority) && t.ID == guid), 0);
        }

        public XElement Search(string country, string authority, string[] keywords, string[] domains, string[] ages)
        {
            return Search1(country, authority, keywords, domains, ages, 0);
        }

        /// <summary>The authority's topics whose text holds any of the keywords.</summary>
        public XElement Search1(string country, string authority, string[] keywords, string[] domains, string[] ages, int maxResults)
        {
            keywords = keywords ?? new string[0];
            return Response(Topics().Where(t => InAuthority(t, authority) &&
                keywords.Any(k => t.Text.IndexOf(k, StringComparison.OrdinalIgnoreCase) >= 0)), maxResults);
        }

        public XElement Target(Guid standardID, Guid[] targetDocs)
        {
            return Target1(standardID, targetDocs, 2);
        }

        /// <summary>The topics of the target documents whose text is that of the given standard.</summary>
        public XElement Target1(Guid standardID, Guid[] targetDocs, int commentLevel)
        {
            Topic source = Topics().FirstOrDefault(t => t.ID == standardID);
            return Response(Topics().Where(t => source != null && t.ID != standardID &&
                (targetDocs == null || targetDocs.Contains(t.Document)) &&
                string.Equals(t.Text, source.Text, StringComparison.OrdinalIgnoreCase)), 0);
        }

        public XElement GuessFramework(Guid assetID)
        {
            throw new NotSupportedException("GuessFramework");
        }

        /// <summary>The authority's topics that hold the keywords given for the asset.</summary>
        public XElement PredictAsset(string assetID, string authority, int maxResults, string[] ages)
        {
            string[] keywords;
            assets.TryGetValue(assetID, out keywords);
            return Search1(null, authority, keywords, null, ages, maxResults);
        }

        /// <summary>Arguments: the address, then the .qsf or .xml standards files to answer from.</summary>
        public static void Main(string[] args)
        {
            var service = new AcademicBenchmarkServiceStandIn();
            foreach (string file in args.Skip(1))
            {
                XmlDocument doc = new XmlDocument();
                if (file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                    doc.Load(file);
                else
                    doc = XmlStandard.DecryptStandardsQSF(file);
                service.AddStandards(doc);
            }
            service.Start(args.Length > 0 ? args[0] : "net.tcp://localhost:8733/AcademicBenchmarkService");
            Console.WriteLine("AcademicBenchmark stand-in answering; press Enter to stop.");
            Console.ReadLine();
            service.Stop();
        }
    }
}

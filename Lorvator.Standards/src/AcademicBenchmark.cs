using System.Xml.Linq;
using System.Net;
using System.IO;
using System.Diagnostics;
using System;
using System.Text;
using System.Collections.Generic;

namespace Lorvator.Standards
{
    /// <summary>
    /// Builds query strings for the standards service and reads its responses as XML. Parameter
    /// values are appended to the query exactly as they are passed in.
    /// </summary>
    public class AcademicBenchmark
    {
        //Web service root URL
        private const string urlRoot = "http://api.statestandards.com/services/rest/";
        //Unique API key
        private const string api_key = "YOUR_API_KEY";

        /// <summary>
        /// Posts a browse query to the Academic Benchmark service for all academic standards with the specified authority
        /// </summary>
        /// <param name="authority">The name of the authority for standards</param>
        /// <returns>Always null</returns>       	
        public XElement Browse(string authority)
        {
            // The text that Post returns is not used. This overload returns null whatever the
            // service sends, and Post traces any failure instead of throwing.
            Post(urlRoot,"browse?authority=" + authority);
            return null;
        }

        /// <summary>
        /// Queries the Academic Benchmark service for the academic standard with the specified authority and the specified GUID
        /// </summary>
        /// <param name="authority">The name of the authority for standards</param>
        /// <param name="guid">The ID of the standard</param>
        /// <returns>An XElement representing an API response containing a collection of academic standards</returns>
        public XElement Browse(string authority, Guid guid)
        {
            return Read(urlRoot, "browse?authority=" + authority + "&guid=" + guid.ToString());
        }
        
        /// <summary>
        /// Passing 0 leaves the num parameter out of the query.
        /// </summary>
        public XElement Search(string country, string authority, List<string> keywords, List<string> domains, List<string> ages)
        {
            return Search(country, authority, keywords, domains, ages, 0);
        }

        /// <summary>
        /// Queries the Academic Benchmark service for all academic standards that matches the specified search criteria
        /// </summary>
        /// <param name="country">The country of the authority to query</param>
        /// <param name="authority">The name of the authority to query</param>
        /// <param name="keywords">A collection of keywords to filter the standards</param>
        /// <param name="domains">A collection of top-level domain areas of study to filter the standards</param>
        /// <param name="ages">A collection of grade pass to filter the standards</param>
        /// <param name="maxResults">The maximum number of results to return</param>
        /// <returns>An XElement representing an API response containing a collection of academic standards</returns>        
        public XElement Search(string country, string authority, List<string> keywords, List<string> domains, List<string> ages, int maxResults)
        {
            // A parameter gets a "&" in front of it only when the string does not already end in
            // "?" or "&". Country "US" with authority "CA" gives "search?country=US&authority=CA".
            // With no country it gives "search?authority=CA".
            string data = "search?";
            if (!string.IsNullOrEmpty(country)) data += "country=" + country;
            if (!string.IsNullOrEmpty(authority))
            {
                if (!data.EndsWith("?") && !data.EndsWith("&")) data += "&";
                data += "authority=" + authority;
            }
            if (keywords != null)
            {
                // Each keyword is sent as its own keyword= pair. Duplicates are sent as they are,
                // and a null or empty list adds nothing.
                foreach (string s in keywords)
                {
                    if (!data.EndsWith("?") && !data.EndsWith("&")) data += "&";
                    data += "keyword=" + s;
                }
            }
            if (domains != null)
            {
                foreach (string s in domains)
                {
                    if (!data.EndsWith("?") && !data.EndsWith("&")) data += "&";
                    data += "domain=" + s;
                }
            }
            if (ages != null)
            {
                foreach (string s in ages)
                {
                    if (!data.EndsWith("?") && !data.EndsWith("&")) data += "&";
                    data += "age=" + s;
                }
            }
            // A zero or negative limit omits num.
            if (maxResults > 0)
            {
                if (!data.EndsWith("?") && !data.EndsWith("&")) data += "&";
                data += "num=" + maxResults.ToString();
            }
            return Read(urlRoot, data);
        }
        
        public XElement Target(Guid standardID, List<Guid> targetDocs)
        {
            // Uses comment level 2 when none is given.
            return Target(standardID, targetDocs, 2);
        }

        /// <summary>
        /// Queries the Academic Benchmark service for all academic standards that align to the specified standard
        /// </summary>
        /// <param name="standardID">The ID of the standard the other standards should align to</param>
        /// <param name="targetDocs">The IDs of the documents to restrict alignment to. The other standards will only align to the standards in these documents</param>
        /// <param name="commentLevel">The amount of detail to return in the comment node</param>
        /// <returns>An XElement representing an API response containing a collection of academic standards</returns>        
        public XElement Target(Guid standardID, List<Guid> targetDocs, int commentLevel)
        {
            string data = "target?";
            // guid is always the first pair, so the pairs after it are prefixed with "&" without
            // any check.
            data += "guid=" + standardID.ToString();
            data += "&comment=" + commentLevel.ToString();
            if (targetDocs != null)
            {
                // Each document ID becomes a separate doc_guid pair. A null list sends none.
                foreach (Guid guid in targetDocs)
                    data += "&doc_guid=" + guid.ToString();
            }
            return Read(urlRoot, data);
        }

        /// <summary>
        /// Guesses the standards framework to which the specified external asset should align
        /// </summary>
        /// <param name="assetID">The ID of the external asset</param>
        /// <returns>An XElement representing an API response containing the guessed standards framework</returns>
        public XElement GuessFramework(Guid assetID)
        {
            string data = "guessFramework?";
            data += "asset=" + assetID.ToString();
            return Read(urlRoot, data);
        }

        /// <summary>
        /// Queries the Academic Benchmark service to align an external asset to the specified standards framework
        /// </summary>
        /// <param name="assetID">The ID of the external asset</param>
        /// <param name="authority">The name of the standards framework</param>
        /// <param name="maxResults">The maximum number of results to return</param>
        /// <param name="ages">The grade pass the standards should fall within</param>
        /// <returns>An XElement representing an API response containing a collection of academic standards</returns>        
        public XElement PredictAsset(string assetID, string authority, int maxResults, List<string> ages)
        {
            string data = "predictAlignment?";
            data += "asset=" + assetID;
            data += "&authority=" + authority;
            // limit is always sent, even when maxResults is zero or negative.
            data += "&limit=" + maxResults.ToString();
            // Only the first age is sent, and the rest of the list is ignored.
            if (ages != null && ages.Count > 0)
                data += "&age=" + ages[0].ToString();//just use the first one for now
            return Read(urlRoot, data);
        }

        /// <summary>
        /// Sends a query to the Academic Benchmark service and parses its response
        /// </summary>
        /// <param name="url">The URL to the web service</param>
        /// <param name="data">The query sent to the service</param>
        /// <returns>An XElement representing the service's response</returns>
        public XElement Read(string url, string data)
        {
            // Every query string already carries its "?", so the API key is joined with "&".
            // Network, HTTP and XML parse errors are not caught here and reach the caller.
            string result = null;
            
            //append the API key to all queries
            data += "&api_key=" + api_key;

            //get a streamreader containing the response from the web service
            StreamReader sr = new StreamReader(((HttpWebResponse)((HttpWebRequest)WebRequest.Create(url + data)).GetResponse()).GetResponseStream());
            result = sr.ReadToEnd();

            //parse the response
            if (result != null) return XElement.Parse(result);
            else return null;
        }

        /// <summary>
        /// Posts a query to the Academic Benchmark service and returns its response
        /// </summary>
        /// <param name="url">The URL to the web service</param>
        /// <param name="data">The query sent to the service</param>
        /// <returns>The trimmed text of the service's response, or null if the request failed</returns>
        public string Post(string url, string data)
        {
            string result = null;
            try
            {
                // The form body is encoded as ASCII, and ContentLength is set from this byte
                // count. The two must match for the request to be valid.
                byte[] bytes = Encoding.ASCII.GetBytes(data);

                HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = bytes.Length;
                Stream stream = request.GetRequestStream();
                stream.Write(bytes, 0, bytes.Length);
                // The request stream is closed before GetResponse so that the body is complete
                // when the response is requested.
                stream.Close();

                //get a streamreader containing the response from the web service
                StreamReader sr = new StreamReader(((HttpWebResponse) request.GetResponse()).GetResponseStream());
                result = sr.ReadToEnd();
                
            }
            catch (Exception e)
            {
                // Any failure, whether building the request or reading the response, is traced,
                // and result stays null. Callers then get null rather than an exception.
                Trace.WriteLine(e.Message);
            }

            //parse the response
            if (result != null) return result.Trim();
            else return null;
        }
    }
}

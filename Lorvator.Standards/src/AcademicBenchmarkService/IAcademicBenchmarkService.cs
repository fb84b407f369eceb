using System.Xml.Serialization;

namespace Lorvator.Standards.AcademicBenchmarkService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="AcademicBenchmarkService.IAcademicBenchmarkService")]
    public interface IAcademicBenchmarkService
    {        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAcademicBenchmarkService/Browse", ReplyAction="http://tempuri.org/IAcademicBenchmarkService/BrowseResponse")]
        System.Xml.Linq.XElement Browse(string authority);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAcademicBenchmarkService/BrowseWithGuid", ReplyAction="http://tempuri.org/IAcademicBenchmarkService/BrowseWithGuidResponse")]
        System.Xml.Linq.XElement BrowseWithGuid(string authority, System.Guid guid);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAcademicBenchmarkService/Search", ReplyAction="http://tempuri.org/IAcademicBenchmarkService/SearchResponse")]
        System.Xml.Linq.XElement Search(string country, string authority, string[] keywords, string[] domains, string[] ages);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAcademicBenchmarkService/Search1", ReplyAction="http://tempuri.org/IAcademicBenchmarkService/Search1Response")]
        System.Xml.Linq.XElement Search1(string country, string authority, string[] keywords, string[] domains, string[] ages, int maxResults);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAcademicBenchmarkService/Target", ReplyAction="http://tempuri.org/IAcademicBenchmarkService/TargetResponse")]
        System.Xml.Linq.XElement Target(System.Guid standardID, System.Guid[] targetDocs);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAcademicBenchmarkService/Target1", ReplyAction="http://tempuri.org/IAcademicBenchmarkService/Target1Response")]
        System.Xml.Linq.XElement Target1(System.Guid standardID, System.Guid[] targetDocs, int commentLevel);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAcademicBenchmarkService/GuessFramework", ReplyAction="http://tempuri.org/IAcademicBenchmarkService/GuessFrameworkResponse")]
        System.Xml.Linq.XElement GuessFramework(System.Guid assetID);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAcademicBenchmarkService/PredictAsset", ReplyAction="http://tempuri.org/IAcademicBenchmarkService/PredictAssetResponse")]
        System.Xml.Linq.XElement PredictAsset(string assetID, string authority, int maxResults, string[] ages);
    }
}

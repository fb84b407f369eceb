using System;
using Lorvator.Data;
using Lorvator.Utility;
using RestSharp;

namespace Interact.WebServices.REST.PelleToAPI
{
	/// <summary>
	/// REST client for the PelleTo web API (ConnectSettings.QTopiaRESTAPIURL): signs in for the
	/// PowerPoint import, uploads a QRX results file and imports it into a course.
	/// </summary>
	public class PelleToAPIWSManager
	{
		private static PelleToAPIWSManager pelleToAPIWSMgr;

		public static PelleToAPIWSManager PelleToAPIWSMgr
		{
			get { return pelleToAPIWSMgr ?? (pelleToAPIWSMgr = new PelleToAPIWSManager()); }
		}

		/// <summary>
		/// The answer of the last successful PPTImportAuthenticate.
		/// </summary>
		public PptImportAuthenticateResult PptAuthenticateResult { get; private set; }

		internal static RestClient NewClient()
		{
			return new RestClient { BaseUrl = new Uri(ConnectSettings.FromDefaultFile().QTopiaRESTAPIURL) };
		}

		public bool PPTImportAuthenticate(AuthenticateContext context, out PptImportAuthenticateResult result)
		{
			var request = new RestRequest("api/pptimport/authenticate", Method.POST) { RequestFormat = DataFormat.Json };
			request.AddBody(context);
			var response = NewClient().Execute<PptImportAuthenticateResult>(request);
			result = response.IsSuccessful ? response.Data : null;
			if (result == null || !result.authenticated)
				return false;
			PptAuthenticateResult = result;
			return true;
		}

		public bool UpploadPPTQRX(byte[] data, string name, out Guid uploadID)
		{
			var request = new RestRequest("api/pptimport/upload", Method.POST);
			request.AddQueryParameter("name", name);
			request.AddParameter("application/octet-stream", data, ParameterType.RequestBody);
			var response = NewClient().Execute<UploadResponse>(request);
			uploadID = response.IsSuccessful && response.Data != null ? response.Data.id : Guid.Empty;
			return uploadID != Guid.Empty;
		}

		/// <summary>
		/// A failed call answers as an unsuccessful import.
		/// </summary>
		public ImportResponse ImportPPTQRX(PptImportContext context)
		{
			var request = new RestRequest("api/pptimport/import", Method.POST) { RequestFormat = DataFormat.Json };
			request.AddBody(context);
			var response = NewClient().Execute<ImportResponse>(request);
			return response.IsSuccessful && response.Data != null ? response.Data : new ImportResponse();
		}
	}
}

using System;
using RestSharp;

namespace Interact.WebServices.REST.PelleToAPI
{
	/// <summary>
	/// Maps the ids of the older online service (district GUIDs) to the numeric ids of the web API.
	/// </summary>
	public class QtopiaWSManager
	{
		private static QtopiaWSManager qTopiaWSMgr;

		public static QtopiaWSManager QTopiaWSMgr
		{
			get { return qTopiaWSMgr ?? (qTopiaWSMgr = new QtopiaWSManager()); }
		}

		private class LegacyIDResult
		{
			public int? id { get; set; }
			public bool isLink { get; set; }
		}

		/// <summary>
		/// id is null when the service knows no such legacy id or cannot be reached.
		/// </summary>
		public void GetIDFromLegacyID(string legacyID, out int? id, out bool isLink)
		{
			var request = new RestRequest("api/legacy/id", Method.GET);
			request.AddQueryParameter("legacyId", legacyID);
			var response = PelleToAPIWSManager.NewClient().Execute<LegacyIDResult>(request);
			id = response.IsSuccessful && response.Data != null ? response.Data.id : null;
			isLink = response.IsSuccessful && response.Data != null && response.Data.isLink;
		}
	}
}

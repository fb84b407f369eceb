/*
 * Wraps the Service1 web-service client for licensing calls and works out how to reach the network
 * through any system proxy. ConnectionCheck probes the default proxy, then tries a fixed update
 * URL with no credentials, then with default credentials, then with up to three sets entered in
 * frmProxyAuth, recording ProxyUsed and ProxyAuthRequired along the way. DoTest runs
 * ConnectionCheck, gives the client the default proxy when one was detected, and asks the service
 * to echo a test string. The remaining methods pass their arguments straight to the client and
 * return its string result.
 */
using System;
using System.Net;
using System.Windows.Forms;

using Lorvator.WizTeach.Licensing.WizTeachWS;
using Lorvator.WizTeach.Logging;

namespace Lorvator.WizTeach.Licensing {
	public class WS {
		private Blueguard blueguard = new Blueguard();
		private Service1 ws = new Service1();
		private string _serverIPDefault = "licensing.example";
		private string _urlDefault = "http://licensing.example/LicenseService/Service1.asmx";

		public string ServerIPDefault {
			get { return _serverIPDefault; }
			set { _serverIPDefault = value; }
		}
		public string UrlDefault {
			get { return _urlDefault; }
			set { _urlDefault = value; }
		}
		public bool DoTest() {
			bool bTest = false;
			string strError = "";
			string strTest = "";
			try {
				// ConnectionCheck runs first because it sets ProxyUsed; with &&, a failed check
				// leaves the client's proxy untouched and the test call still goes ahead.
				if (ConnectionCheck() && ProxyUsed) { ws.Proxy = WebRequest.DefaultWebProxy; }
				strTest = ws.DoTest("Testing");
				// Success means the service returned the exact string sent; any other reply or an
				// exception counts as failure.
				if (strTest == "Testing") { bTest = true; } else { bTest = false; }
			} catch (Exception ex) {
				strError = ex.ToString();
				bTest = false;
			}
			if (!bTest) {
				// On failure the log gets the exception text if there was one, otherwise the
				// unexpected reply.
				if (strError != "") { Trace.WriteLine(strError); } else { Trace.WriteLine("RETURN VALUE: " + strTest); }
			}
			return bTest;
		}

		/// <summary>
		/// Starts true and is overwritten each time ConnectionCheck runs its probe.
		/// </summary>
		private bool _proxyUsed = true;
		private NetworkCredential _nc = new NetworkCredential();
		private bool _proxyAuthRequired = false;
		/// <summary>
		/// Guards ConnectionCheck so the probe runs once per successful check; it is cleared at the
		/// end of every path that returns false.
		/// </summary>
		private bool NetworkConnectionChecked = false;

		public NetworkCredential NetworkCredential {
			get { return _nc; }
			set { _nc = value; }
		}

		public bool ProxyUsed {
			get { return _proxyUsed; }
			set { _proxyUsed = value; }
		}
		public bool ProxyAuthRequired {
			get { return _proxyAuthRequired; }
			set { _proxyAuthRequired = value; }
		}

		public bool ConnectionCheck() {
			if (!NetworkConnectionChecked) {
				NetworkConnectionChecked = true;
				frmProxyAuth fp;

				// GetProxy returns the target URI itself when no proxy applies, so comparing with
				// that same address, plus the trailing slash Uri adds, detects direct access.
				Uri _proxyUri = WebRequest.DefaultWebProxy.GetProxy(new Uri(@"http://www.product-updates.example"));

				if (_proxyUri.ToString() == @"http://www.product-updates.example/") {
					//No proxy detected

					Trace.WriteLine("Proxy 101: No Proxy detected", false);
					ProxyUsed = false;
					return true;
				} else {
					Trace.WriteLine("Proxy 102: Proxy Detected", false);
					ProxyUsed = true;
					// This setting is process-wide: later requests stop sending the Expect:
					// 100-continue header.
					ServicePointManager.Expect100Continue = false;

					WebClient c = new WebClient();
					bool bPAR = false;

					try {
						Trace.WriteLine("Proxy 103: Attempt access with No Authentication", false);
						// Opening the fixed update file is the only reachability test; the
						// returned stream is not read.
						c.OpenRead(@"http://www.product-updates.example/update/Version.xml");
						return true;
					} catch (WebException wx) {
						Trace.WriteLine("Proxy 104: No Authentication failed", false);
						// Only a 407 proxy-authentication response moves on to the next credential
						// stage; any other web failure leaves bPAR false and falls through to
						// return false.
						if (wx.Response is HttpWebResponse && ((System.Net.HttpWebResponse) (wx as WebException).Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired) {
							bPAR = true;
						}
					}

					if (bPAR) {
						// This sets credentials on the process-wide default proxy, not just on
						// this WebClient.
						WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
						bPAR = false;

						try {
							Trace.WriteLine("Proxy 105: Attempt Default Credentials", false);
							c.OpenRead(@"http://www.product-updates.example/update/Version.xml");
							return true;
						} catch (WebException wx) {
							Trace.WriteLine("Proxy 106: Default Credentials failed", false);
							if (wx.Response is HttpWebResponse && ((System.Net.HttpWebResponse) (wx as WebException).Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired) {
								bPAR = true;
							}
						}
					}

					if (bPAR) {
						Trace.WriteLine("Proxy 107: Must Prompt for Credentials", false);
						ProxyAuthRequired = true;
						bool validCredentialsConfirmed = false;
						int cAttempts = 0;

						// Up to three prompts, counted 0 to 2. Each OK retries with the entered
						// credentials and Cancel ends the loop; validCredentialsConfirmed is never
						// set, so only a successful fetch leaves early.
						while ((!validCredentialsConfirmed) && (cAttempts < 3)) {
							Trace.WriteLine("Proxy 108: Prompt - Attempt " + cAttempts, false);
							fp = new frmProxyAuth(_proxyUri.ToString());
							if (fp.ShowDialog() == DialogResult.OK) {
								Trace.WriteLine("Proxy 108a: Proxy Form - OK", false);
								// The entered name and password are written into the shared _nc
								// credential, which then becomes the default proxy's credentials.
								NetworkCredential.UserName = fp.UserName;
								NetworkCredential.Password = fp.Password;

								WebRequest.DefaultWebProxy.Credentials = NetworkCredential;
								bPAR = false;

								try {
									Trace.WriteLine("Proxy 109: Attempt New Credentials", false);
									c.OpenRead(@"http://www.product-updates.example/update/Version.xml");
									return true;
								} catch (WebException wx) {
									Trace.WriteLine("Proxy 110: New Credentials Failed", false);
									if (wx.Response is HttpWebResponse && ((System.Net.HttpWebResponse) (wx as WebException).Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired) {
										bPAR = true;
									}
								}
							} else {
								break;
							}

							cAttempts++;

						}
					}
				}
			}
			// Reached after every failed probe and also on any call made after a successful check;
			// clearing the flag makes the next call probe again, and false is returned.
			NetworkConnectionChecked = false;
			return false;
		}

		public string GetActivationCode(string pSerialNumber)
		{
			// No proxy setup or exception handling here: exceptions from the service call reach
			// the caller, and the same holds for the methods below.
			string rtnActivationCode = ws.GetActivationCode(pSerialNumber);
			return rtnActivationCode;
		}

        public string GetActivationCode2(string pOldMacAddress, string pNewSerialNumber)
		{
            string rtnActivationCode = ws.GetActivationCode2(pOldMacAddress, pNewSerialNumber);
			return rtnActivationCode;
		}

		public string GetUserRegisteredXml(string pSerialNo, string pPinCodeCheckSum) {
            string rtnUserInfoXml = ws.GetUserRegisteredXml_SerialNumber(pSerialNo, pPinCodeCheckSum);
            return rtnUserInfoXml;
        }

		public string InsertUserRegisterForHomeUse(string pWTSerialNumber, string pFirstName, string pLastName,
			string pEmailAddress, string pOrganisation_CompanyName, string pOrganisation_Company_Address,
			string pDepartment, string pContactNumber,
			string pPinCodeCheckSum) {

			string rtnInsertResult = ws.InsertUserRegisterForHomeUse(pWTSerialNumber, pFirstName, pLastName, pEmailAddress,
				pOrganisation_CompanyName, pOrganisation_Company_Address, pDepartment, pContactNumber, pPinCodeCheckSum);

			return rtnInsertResult;
		}

	}
}

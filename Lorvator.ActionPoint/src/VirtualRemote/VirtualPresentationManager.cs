/*
 * Client-side controller for a remote presenter session. The constructor builds a SOAP client over
 * basic HTTP. Connect must run first so authInfo holds the account, and the session calls below
 * depend on it. Start takes a presenter seat and begins polling every two seconds. Each poll
 * passes new participant data and remote ID requests to QVREvent subscribers. While the session
 * runs, Pose, StopQuestion, ClearHelpRequest and SendPresentation push updates through
 * SendUpdateEvent. Start sets the changeAnswers and feedback flags, and every question or
 * presentation payload sent afterwards reuses them. The two extension methods convert between the
 * XmlNode and XElement XML models.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Timers;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using Microsoft.Win32;
using Lorvator.Data;
using Lorvator.Utility;
using Lorvator.ActionPoint.QVRService;
using Group = Lorvator.ActionPoint.QVRService.Group;
using Lorvator.ActionPoint.VirtualPresentation;
using System.Diagnostics;
using System.Drawing;
using Lorvator.Activation;
using System.Xml.XPath;
using Lorvator.Flash;
using BravaTor.Extensions;

namespace Lorvator.ActionPoint.VirtualRemote
{
    /// <summary>
    /// Converts between System.Xml DOM nodes and LINQ to XML elements by streaming one model's
    /// writer or reader into the other, so each result is a new tree, separate from the input.
    /// </summary>
    public static class MyExtensions
    {
        public static System.Xml.Linq.XElement GetXElement(this System.Xml.XmlNode node)
        {
            XDocument xDoc = new XDocument();
            // The writer has to be disposed before Root is read, because disposing it is what
            // flushes the written node into xDoc.
            using (System.Xml.XmlWriter xmlWriter = xDoc.CreateWriter())
                node.WriteTo(xmlWriter);
            return xDoc.Root;
        }

        /// <summary>
        /// Each call loads into a new XmlDocument, so the returned element belongs to that document
        /// and must be imported before it can be inserted into any other XmlDocument.
        /// </summary>
        public static XmlElement GetXmlNode(this XElement element)
        {
            using (XmlReader xmlReader = element.CreateReader())
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(xmlReader);
                return xmlDoc.DocumentElement;
            }
        }
    }

    public class VirtualPresentationManager
    {
        /// <summary>
        /// Stays null if the constructor's setup throws. Every later service call then throws
        /// inside its own try block and is only traced.
        /// </summary>
        private LorvatorQVRServiceClient QvrService = null;
        private LicenseSeat PresenterLicenseSeat = null;
        private AuthenticateInfo authInfo = null;
        private bool isRunning = false;
        private string selectedSessionKey;

        private Lorvator.Data.Question _currentQuestion;
        /// <summary>
        /// Starts at construction time in UTC, so the first poll asks only for session data newer
        /// than the moment this manager was created. Each poll then moves it forward.
        /// </summary>
        private DateTime? lastCheckin = DateTime.Now.ToUniversalTime();
        private DateTime poseTime;

        /// <summary>
        /// Created in Start and set to null in Stop. timer_Elapsed reads it to tell whether polling
        /// has been stopped.
        /// </summary>
        private Timer timer = null;

        public static Size QVR_IMAGE_SIZE = new Size(512, 384);
        public event EventHandler QVREvent;
        private bool changeAnswers;
        private bool feedback;
        private bool useTimer;

        /// <summary>
        /// Reads the service URL from the default connection settings file. Any failure here, such
        /// as a missing file or a bad URL, is traced rather than thrown, which leaves QvrService
        /// null.
        /// </summary>
        public VirtualPresentationManager()
        {
            try
            {
                ConnectSettings settings = ConnectSettings.FromDefaultFile();
                String qvrServicesUrl = settings.QVRURL;

                BasicHttpBinding WS_Binding = new BasicHttpBinding();
                WS_Binding.CloseTimeout = System.TimeSpan.FromMinutes(2.00);
                WS_Binding.OpenTimeout = System.TimeSpan.FromMinutes(2.00);
                WS_Binding.ReceiveTimeout = System.TimeSpan.FromMinutes(10.00);
                WS_Binding.SendTimeout = System.TimeSpan.FromMinutes(2.00);
                WS_Binding.AllowCookies = false;
                WS_Binding.BypassProxyOnLocal = false;
                WS_Binding.HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard;
                // In Buffered transfer mode WCF needs MaxBufferSize to equal
                // MaxReceivedMessageSize, so these three settings stay in step.
                WS_Binding.MaxBufferSize = 104857699;
                WS_Binding.MaxBufferPoolSize = 104857699;
                WS_Binding.MaxReceivedMessageSize = 104857699;
                WS_Binding.MessageEncoding = System.ServiceModel.WSMessageEncoding.Text;
                WS_Binding.TextEncoding = System.Text.Encoding.UTF8;
                WS_Binding.TransferMode = System.ServiceModel.TransferMode.Buffered;
                WS_Binding.UseDefaultWebProxy = true;
                // These reader quotas limit single strings to 8192 characters and arrays to 16384
                // items, whatever the message size limit allows. A reply that goes over them fails
                // to deserialize.
                WS_Binding.ReaderQuotas.MaxDepth = 32;
                WS_Binding.ReaderQuotas.MaxStringContentLength = 8192;
                WS_Binding.ReaderQuotas.MaxArrayLength = 16384;
                WS_Binding.ReaderQuotas.MaxBytesPerRead = 4096;
                WS_Binding.ReaderQuotas.MaxNameTableCharCount = 16384;
                // With Mode set to None, the transport and message credential settings below are
                // not applied.
                WS_Binding.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.None;
                WS_Binding.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None;
                WS_Binding.Security.Transport.ProxyCredentialType = System.ServiceModel.HttpProxyCredentialType.None;
                WS_Binding.Security.Message.ClientCredentialType = System.ServiceModel.BasicHttpMessageCredentialType.UserName;
                WS_Binding.Security.Message.AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.Default;

                System.ServiceModel.EndpointAddress endpointAddress = new System.ServiceModel.EndpointAddress(qvrServicesUrl);

                QvrService = new LorvatorQVRServiceClient(WS_Binding, endpointAddress);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        public DateTime PoseTime { get { return poseTime; } }

        /// <summary>
        /// The local activation license is checked first. If it is absent, the licenses on the
        /// account from the last successful Connect are searched, so before Connect only the local
        /// license counts.
        /// </summary>
        public bool HasQVRLicense()
        {
            if (LicenseManager.HasQvrLicense(ActivationManager.LicenseManager))
                return true;

            if (authInfo != null) foreach (License license in authInfo.AccountInformation.Licenses)
                    if (license.Type == LicenseTypes.VirtualRemote)
                        return true;

            return false;
        }

        /// <summary>
        /// Returns null for null credentials, a failed call, or an unauthenticated result.
        /// Otherwise it returns only the non-deleted Class groups, which can be an empty list.
        /// </summary>
        public List<Group> Connect(string username, string password, string district)
        {
            if (username == null || password == null)
                return null;

            try
            {
                authInfo = QvrService.AuthenticateUser(username, password, district);
            }
            catch (Exception ex) { Trace.WriteLine(ex.ToString()); }

            if (authInfo == null || authInfo.Authenticated == false)
                return null;

            List<Group> classList = new List<Group>();
            if (authInfo.AccountInformation.UserGroups != null && authInfo.AccountInformation.UserGroups.Length != 0)
            {
                foreach (Group gr in authInfo.AccountInformation.UserGroups)
                {
                    if (gr.Type == GroupTypes.Class && !gr.IsDeleted)
                    {
                        classList.Add(gr);
                    }
                }
            }
            return classList;
        }

        /// <summary>
        /// Updates are dropped silently unless Start has acquired a seat and set isRunning. Service
        /// errors are traced and not rethrown, so callers cannot tell whether an update arrived.
        /// </summary>
        public void SendUpdateEvent(UpdateTypes type, XElement data)
        {
            if (PresenterLicenseSeat != null && isRunning)
            {
                try
                {
                    QvrService.Update(PresenterLicenseSeat.SeatKey, type, data);

                    Debug.WriteLine(string.Format("Seat Key: {0}, type: {1}", PresenterLicenseSeat.SeatKey, type));
                    Debug.WriteLine(string.Format("Data: {0}", data));
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Returns the service's key, or null when there is no logged-in account ID or the call
        /// fails or returns empty. A classID of 42 is sent as "42", and a missing classID is sent
        /// as null.
        /// </summary>
        public string RegisterSessionKey(SessionKeyType type, int? classID, XElement qplData, bool allowUnregisteredParticipants, bool isSelfPaced)
        {
            SessionType session = SessionType.Standard;
            if (isSelfPaced) session = SessionType.SelfPaced;
            // Make sure the logged in user has a valid account ID
            if (authInfo != null && authInfo.AccountInformation.ID.HasValue)
            {
                // The flag is written onto the root of qplData's owning document, which may not be
                // qplData itself, and only when it is true.
                if (qplData != null && qplData.Document != null && allowUnregisteredParticipants)
                {
                    qplData.Document.Root.SetAttributeValue("AllowUnregisteredParticipants", allowUnregisteredParticipants);
                }
                string key = null;
                try
                {
                    key = QvrService.RegisterSession(type, session, classID.HasValue ? classID.Value.ToString() : null,
                    authInfo.AccountInformation.ID.Value.ToString(), qplData);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                }
                if (string.IsNullOrEmpty(key))
                {
                    return null;
                }//the service call failed
                else
                    return key;
            }
            else
                return null;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so QVREvent handlers may need to marshal to the UI thread.
        /// The timer is stopped while this runs so that slow service calls cannot overlap with the
        /// next tick.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {

            if (timer == null)
                return;

            timer.Enabled = false;
            timer.Stop();

            try
            {
                //Query Participant Events
                XElement qvrEvents = QvrService.GetSessionData(PresenterLicenseSeat.SeatKey, lastCheckin);
                if (qvrEvents != null && !qvrEvents.IsEmpty)
                {
                    // Without LastUpdate, lastCheckin does not move, and the next poll asks for
                    // the same time window again.
                    if (qvrEvents.Element("LastUpdate") != null)
                        lastCheckin = (DateTime)qvrEvents.Element("LastUpdate");

                    OnQVREvent(null, new QVREventArgs() { Type = QVREventTypes.PresenterGetClientData, XmlData = qvrEvents });
                }

                //Query Remote ID Requests.
                XElement xml = QvrService.GetRemoteIdRequestsXml(selectedSessionKey);
                // selectedSessionKey can be changed by a QVRClientList event, which switches the
                // session whose requests are polled.
                QVRRemoteIdRequest[] remoteIDRequets = RemoteIDRequestsFromXml(xml);
                if (remoteIDRequets != null && remoteIDRequets.Length > 0)
                {
                    OnQVREvent(null, new QVRClientLoginRequestsEventArgs() { Type = QVREventTypes.QVRClientLoginRequests, RemoteIDRequets = remoteIDRequets });
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            // The timer restarts only if Stop has not set it to null while this poll was running.
            if (timer != null)
            {
                timer.Start();
                timer.Enabled = true;
            }
        }

        /// <summary>
        /// Counts the "request" children to size the array and then fills it in document order. A
        /// null element throws here, and the polling handler catches that.
        /// </summary>
        private QVRRemoteIdRequest[] RemoteIDRequestsFromXml(XElement remoteIDRequetsXml)
        {
            IEnumerable<XElement> requests = remoteIDRequetsXml.Elements("request");
            QVRRemoteIdRequest[] list = new QVRRemoteIdRequest[requests.Count()];
            int i = 0;
            foreach (XElement requestXml in requests)
            {
                QVRRemoteIdRequest request = QVRRemoteIdRequest.FromXElement(requestXml);

                list[i++] = request;

            }
            return list;
        }

        /// <summary>
        /// Public so that outside code can inject events. A QVRClientList event also changes the
        /// session polled for remote ID requests. The sender is always forwarded as null.
        /// </summary>
        public void OnQVREvent(object sender, QVREventArgs eventArgs)
        {
            switch (eventArgs.Type)
            {
                case QVREventTypes.QVRClientList:
                    selectedSessionKey = eventArgs.SessionKey;
                    break;
                default:
                    break;
            }

            if (QVREvent != null)
                QVREvent(null, eventArgs);
        }

        /// <summary>
        /// Returns false when there is no account ID, no seat, or an exception. If Connect has not
        /// set authInfo, the account check throws and the method returns false. isRunning must be
        /// true before the StartPresentation update, or SendUpdateEvent would drop it. Polling
        /// begins only after that update.
        /// </summary>
        public bool Start(string sessionKey, bool bAllowChangeAnswers, bool bUseFeedback)
        {
            try
            {
                timer = new Timer(2000.0);
                timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
                selectedSessionKey = sessionKey;

                changeAnswers = bAllowChangeAnswers;
                feedback = bUseFeedback;

                // Make sure the logged in user has a valid account ID
                if (!authInfo.AccountInformation.ID.HasValue)
                    return false;

                XElement xml = EventDataHelper.CreateAcquirePresenterLicenseSeat(authInfo.AccountInformation.ID.Value);
                PresenterLicenseSeat = QvrService.AcquireSessionSeat(selectedSessionKey, xml, LicenseSeatType.Presenter);

                if (PresenterLicenseSeat == null)
                {
                    return false;
                }

                isRunning = true;
                SendUpdateEvent(UpdateTypes.StartPresentation, EventDataHelper.CreateStartPresentationEventData());
                timer.Start();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                isRunning = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Polling stops before StopPresentation is sent. The presenter seat reference is kept
        /// after Stop.
        /// </summary>
        public void Stop()
        {
            try
            {
                Debug.Assert(timer != null);
                if (timer != null)
                {
                    timer.Enabled = false;
                    timer.Stop();
                    timer = null;
                }

                if (isRunning)
                {
                    SendUpdateEvent(UpdateTypes.StopPresentation, EventDataHelper.CreateStopPresentationEventData());
                    isRunning = false;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        public void Pose(Question q)
        {
            // Poses the question as active with no timer, using -1 as the slide timer and the
            // default index.
            Pose(q, true, false, -1, null);
        }

        public void Pose(Question q, bool useTimer, int slideTimer)
        {
            Pose(q, true, useTimer, slideTimer, null);
        }

        /// <summary>
        /// Stores the question so StopQuestion can resend it. With no index given, slide 5 at
        /// revision 2 becomes "5.0.2".
        /// </summary>
        public void Pose(Question q, bool active, bool useTimer, int slideTimer, string QVRIndex)
        {
            try
            {
                _currentQuestion = q;

                if (string.IsNullOrEmpty(QVRIndex))
                    QVRIndex = q.SlideNumber.ToString() + ".0." + q.RevisionCount.ToString();

                XElement xml = EventDataHelper.CreateSendQuestionEventData(q, active, useTimer, slideTimer, changeAnswers, feedback, QVRIndex);

                SendUpdateEvent(UpdateTypes.SubmitPresenterData, xml);

                // Local time, recorded after the send attempt. SendUpdateEvent catches its own
                // errors, so this line runs even when the send fails.
                poseTime = DateTime.Now;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Resends the last posed question as inactive with its timer off. Setting poseTime to
        /// DateTime.MinValue marks that no question is open, even when no question was ever posed.
        /// </summary>
        public void StopQuestion()
        {
            try
            {
                if (_currentQuestion != null)
                {
                    XElement xml = EventDataHelper.CreateSendQuestionEventData(_currentQuestion, false, false, 0, changeAnswers, feedback, null);
                    SendUpdateEvent(UpdateTypes.SubmitPresenterData, xml);
                }
                poseTime = DateTime.MinValue;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// With a participant, the update names that participant by its UniqueID property. With
        /// none, an empty QVR element is sent instead.
        /// </summary>
        public void ClearHelpRequest(Lorvator.Data.Participant p)
        {
            if (p != null)
                SendUpdateEvent(UpdateTypes.RequestHelp,
                new System.Xml.Linq.XElement("QVR", new XElement("UniqueID", p.GetProperty("UniqueID"))));
            else
                SendUpdateEvent(UpdateTypes.RequestHelp, new System.Xml.Linq.XElement("QVR"));
        }

        /// <summary>
        /// Sends the whole presentation as a self-paced update, using the answer-change and
        /// feedback flags from Start.
        /// </summary>
        public void SendPresentation(Lorvator.Data.IPresentation presentation)
        {
            try
            {
                XElement xml = EventDataHelper.CreateSendPresentationEventData(presentation, changeAnswers, feedback);
                SendUpdateEvent(UpdateTypes.SelfPaced, xml);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Unlike SendUpdateEvent, this does not require a running session. The loop runs outside
        /// the try, so a null array throws to the caller, and only the service call's errors are
        /// traced.
        /// </summary>
        public void UpdateRemoteIDRequests(QVRRemoteIdRequest[] remoteIDRequets)
        {
            //We just constuct a remoteIdRequestsElement.
            XElement remoteIdRequestsElement = new XElement("remotIdRequests");
            foreach (QVRRemoteIdRequest r in remoteIDRequets)
            {
                //convert this to XElement
                XElement rele = r.ToXElement();
                remoteIdRequestsElement.Add(rele);
            }
            try
            {
                QvrService.UpdateRemoteIdRequestsXml(remoteIdRequestsElement.ToString());
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }
    }
}

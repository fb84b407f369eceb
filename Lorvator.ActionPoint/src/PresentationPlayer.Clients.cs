/*
 * Handles answers, help requests, test-number notices and logins from virtual (QVR) clients and
 * from collaboration clients, turning each into a logged-in participant and recorded answers. Both
 * client kinds share QVRSeatMap, which links a seat or client key to its Participant, and
 * VRCounter, which supplies the next virtual keypad id for a seat that has not yet been mapped.
 * Incoming answer data is first resolved to a participant through the login path, which may create
 * that participant in anonymous or self-forming sessions. Accepted answers are then recorded in
 * Student_Class and passed on to the answer event, ChartManager and Flash. Help changes update
 * HelpRemotes under its lock, and the resulting remote-id list is then sent to every host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml.Linq;
using Lorvator.Data;
using Lorvator.Remotes;
using Lorvator.Shared;
using Lorvator.Utility;
using Lorvator.Global;
using Lorvator.Flash;
using Lorvator.ActionPoint.VirtualRemote;
using Lorvator.Activation;
using Lorvator.Data.Answers;
using Answer = Lorvator.Data.Answer;

namespace Lorvator.ActionPoint
{
    public partial class PresentationPlayer : ILorvatorToolbarHost
    {
        /// <summary>
        /// Dispatches virtual presentation events by type. Client data is handled in three passes:
        /// parse every client record into per-participant dictionaries, handle any TestNumbers,
        /// then apply help status and answers. Login requests are handed to HandleQVRLogin one at a
        /// time. Events whose arguments are not QVREventArgs are ignored.
        /// </summary>
        private void vpm_QVREvent(object sender, EventArgs e)
        {
            VirtualPresentation.QVREventArgs qvrE = e as VirtualPresentation.QVREventArgs;
            if (qvrE == null) return;

            switch (qvrE.Type)
            {
                case VirtualPresentation.QVREventTypes.PresenterLogin:
                    // nothing to do here since it is assumed that we are already logged in.
                    break;
                case VirtualPresentation.QVREventTypes.PresenterGetClientData:
                    IEnumerable<XElement> clientDataList = qvrE.XmlData.Elements("QvrClient");
                    // The descendant count is used only to decide whether to write the raw payload
                    // to the debug output, so a payload with at most one element is not logged.
                    IEnumerable<XElement> qvrClientDataList = qvrE.XmlData.Descendants();
                    List<XElement> lstClientDataList = new List<XElement>(qvrClientDataList);
                    if (lstClientDataList.Count>1) Debug.WriteLine(string.Format("QVR Data: {0}", qvrE.XmlData.ToString()));


                    // dictionaries of answers and help requests. The dictionaries are keyed on a pariticpant ID, and the value is a list of the answers and help requests
                    // for this PID. This is to make sure that we submit the appropriate receivers of points (PID?) with the right answers, etc. 
                    Dictionary<String, List<VirtualPresentation.QVRClientAnswerData>> answersDictionary, helpRequestDictionary;
                    answersDictionary = new Dictionary<string, List<VirtualPresentation.QVRClientAnswerData>>();
                    helpRequestDictionary = new Dictionary<string, List<VirtualPresentation.QVRClientAnswerData>>();

                    // Client elements without child elements are passed over, and only those with
                    // content are parsed into answer data.
                    foreach (XElement clientData in clientDataList) {
                        if (!clientData.HasElements) { /* I don't think we used to get a null back, but now we do */ }
                        else {
                            VirtualPresentation.QVRClientAnswerData answerData = VirtualPresentation.QVRClientAnswerData.FromClientDataXml(clientData);

                            // fix the participant ID, if it can be associated with one of our local students
                            string participantID;
                            List<VirtualPresentation.QVRClientAnswerData> answerDataList;

                            // When this seat has already been mapped to a local participant, the
                            // record's participant ID is replaced with that participant's ID and
                            // flagged as local. GetQVRParticipant later uses that flag to fall
                            // back to a lookup by participant ID.
                            if (QVRSeatMap.ContainsKey(answerData.SeatKey))
                            {
                                Participant p = QVRSeatMap[answerData.SeatKey];
                                if (p != null)
                                {
                                    answerData.ParticipantID = p.ParticipantID;
                                    answerData.IsLocalParticipantID = true;
                                }
                            }

                            participantID = answerData.ParticipantID;

                            // process answers
                            if (answerData.UserAnswer.Length > 0)
                            {

                                    // Answers are grouped by participant ID, and only records with
                                    // a non-empty user answer are added. A participant that sent
                                    // several records gets a list with several entries, and each
                                    // entry is processed on its own later.
                                    List<VirtualPresentation.QVRClientAnswerData> answers;
                                    if (answersDictionary.ContainsKey(participantID))
                                    {
                                        answers = answersDictionary[participantID];
                                    }
                                    else
                                    {
                                        answers = new List<VirtualPresentation.QVRClientAnswerData>(2);
                                        answersDictionary[participantID] = answers;
                                    }

                                    answers.Add(answerData);

                            }

                            // process help requests
                            if (helpRequestDictionary.ContainsKey(participantID))
                            {
                                answerDataList = helpRequestDictionary[participantID];
                            }
                            else
                            {
                                answerDataList = new List<VirtualPresentation.QVRClientAnswerData>(2);
                                helpRequestDictionary[participantID] = answerDataList;
                            }
                            // Every parsed record is added to the help list, whether or not it
                            // asks for help. This lets the help pass below clear a participant's
                            // help flag as well as set it.
                            answerDataList.Add(answerData);
                            // A record that reports the self-paced test as finished raises a
                            // Completed test event. The participant is resolved through the full
                            // login path first, so this does nothing if that login is refused.
                            if (answerData.FinishSelfPaced)
                            {
                                Participant p = GetParticipantFromQvrClientLoginData(answerData);
                                if (p != null) NotifyOfTestComplete(p);
                            }

                        }
                    }

                    // check for new Vote presentations
                    XElement testNumbersEl = qvrE.XmlData.Element("TestNumbers");
                    if (testNumbersEl != null)
                    {
                        var testNumbers = testNumbersEl.Elements("TestNumber");
                        foreach (XElement el in testNumbers)
                        {
                            // Each TestNumber element is passed on as text, and
                            // ProcessQVRTestNumber ignores values that do not parse or that have
                            // already been sent.
                            ProcessQVRTestNumber(el.Value);
                        }
                    }
                    
                    // process the remotes requesting help
                    short[] remoteids;
                    // Help statuses are changed and the id list is taken inside one lock on
                    // HelpRemotes, so the list sent to the hosts matches the state just written.
                    // The send itself happens outside the lock.
                    lock(HelpRemotes) {
                        foreach (List<VirtualPresentation.QVRClientAnswerData> adl in helpRequestDictionary.Values)
                        {
                            foreach (VirtualPresentation.QVRClientAnswerData ad in adl)
                            {
                                Participant p = GetParticipantFromQvrClientLoginData(ad);
                                if (p != null)
                                {
                                    // When help is requested, the record's UniqueID is stored on
                                    // the participant. The status is applied in record order, so
                                    // with several records for one participant the last one wins.
                                    bool needshelp = ad.RequestsHelp;
                                    if (needshelp)
                                        p.SetProperty("UniqueID", ad.UniqueID);
                                    UpdateParticipantHelpStatus(p, needshelp);
                                }
                            }
                        }

                        remoteids = GetHelpRemoteIDs();
                    }
                    // The dictionary gets an entry for every parsed record, so the help update
                    // goes out whenever at least one client element had content, even if no one's
                    // status changed.
                    if (helpRequestDictionary.Values.Count > 0)
                        remoteids = SendHelpUpdateToHost(remoteids);
                    // the dictionaries are keyed on a pariticpant ID, and the value is a list of the answers and help requests
                    // for this PID. This is to make sure that we submit the appropriate receivers of points (PID?) with the right answers, etc. 
                    foreach (List<VirtualPresentation.QVRClientAnswerData> adl in answersDictionary.Values)
                    {
                        foreach (VirtualPresentation.QVRClientAnswerData ad in adl)
                        {
                            // look up the participant
                            Participant p = GetParticipantFromQvrClientLoginData(ad);
                            if (p == null)
                            {
                                Trace.WriteLine("***VPM Event; Participant == NULL ***");
                                continue;
                            }

                            // Slide Number sometimes has an S in it, we just need the number
                            string slideNumTemp;
                            slideNumTemp = ad.SlideNumber;
                            // The slide number may carry a leading S and a dotted suffix, and only
                            // the part before the first dot is kept. For example, "S12.3" becomes
                            // "12.3", splits into "12" and "3", and gives 12. Text that is not
                            // numeric makes Convert.ToInt32 throw.
                            if (slideNumTemp.StartsWith("S")) slideNumTemp = slideNumTemp.Substring(1);
                            string[] t = slideNumTemp.Split('.');
                            int slideNum = Convert.ToInt32(t[0]);
                            string qvrAnswer = ad.UserAnswer;

                            IPresentation checkPres = CurrentPresentation;
                            // In a multiple self-paced session each record names its own test, so
                            // the question is looked up in the presentation with that test number
                            // rather than in the current one.
                            if (presentationSettings.SessionSettings.PresentationType == PresentationType.MultipleSelfPaced)
                            {
                                checkPres = FindPresentation(ad.TestNumber);
                            }
                            Question q = checkPres.GetQuestionWithSlideNumber(slideNum);
                            if (isSpontaneousQuestion)
                            {
                                q = GetSpontaneousQuestionWithSlideNumber(slideNum);
                            }

                            Answer answer = p.GetAnswer(q.QuestionID);
                            // An answer whose text matches the stored answer is skipped, so the
                            // same data arriving again in later polls is not recorded twice. A
                            // different answer is accepted only when the session allows changed
                            // answers.
                            if (answer != null) // if the student has an answer already recorded...
                            {
                                if (answer.Text == qvrAnswer) // ...and it's the same answer, 
                                    continue; // ...continue. (don't add that answer again)
                                else if (!presentationSettings.SessionSettings.AllowChangedAnswers)
                                    continue; // ... continue if they're not allowed to change their answer
                            }
                            if (isSpontaneousQuestion) q = CurrentQuestion;

                            AnswerEventArgs args = new AnswerEventArgs();

                            RemoteAnswer remoteAnswer = new RemoteAnswer();
                            // Word answers are shortened to the single letters used elsewhere,
                            // ignoring case. For example, "yes" or "Yes" both become "Y". Any
                            // other text is kept exactly as it arrived.
                            switch (qvrAnswer.ToUpper())
                            {
                                case "YES":
                                    qvrAnswer = "Y";
                                    break;
                                case "NO":
                                    qvrAnswer = "N";
                                    break;
                                case "TRUE":
                                    qvrAnswer = "T";
                                    break;
                                case "FALSE":
                                    qvrAnswer = "F";
                                    break;
                            }

                            // Math answers arrive HTML-encoded. They are decoded first and then
                            // put through MathAnswer's QVR text encoding before being stored.
                            if (q.Type == QuestionType.MathAnswer) {
                                qvrAnswer = HttpUtility.HtmlDecode(qvrAnswer);
                                qvrAnswer = MathAnswer.EncodeQVRTextAnswer(qvrAnswer);
                            }
                            int timeStamp = 0;
                            // The time stamp is the number of milliseconds since the question was
                            // posed, or 0 if no pose time is set. For example, an answer arriving
                            // 2.5 seconds after posing gives 2500.
                            if (vpm.PoseTime != DateTime.MinValue)
                            {
                                timeStamp = (int)(DateTime.Now - vpm.PoseTime).TotalMilliseconds;
                            }
                            // The answer is stored under the participant's remote id. The
                            // allow-changed flag, spontaneous flag and current take are passed
                            // along with it.
                            Student_Class.RecordAnswer(q.QuestionID, (int)p.RemoteID, qvrAnswer, presentationSettings.SessionSettings.AllowChangedAnswers, isSpontaneousQuestion, currentTake, timeStamp);

                            
                            remoteAnswer.Answer = qvrAnswer;
                            remoteAnswer.Question = q.QuestionID;
                            remoteAnswer.TimeStamp = timeStamp;
                            remoteAnswer.Response = Encoding.UTF8.GetBytes(qvrAnswer);

                            if (IsSelfPaced())
                            {
                                NotifyOfParticipantAnswer(p, qvrAnswer, q);
                            }

                            args.Answer = remoteAnswer;
                            args.Remote = p.RemoteID;
                            // The answers dictionary holds one entry per remote, so OnAnswerEvent
                            // fires only for a remote's first accepted answer while that entry
                            // exists. ChartManager and Flash receive every accepted answer.
                            if (!this.answers.ContainsKey(args.Remote))
                            {
                                OnAnswerEvent(args);
                                this.answers.Add(args.Remote, CurrentQuestionIndex);
                            }
                            ActionPoint.ChartManager.OnAnswerEvent(this, args);
                            SendPointsToFlash(p.RemoteID, remoteAnswer);
                        }
                    }

                    break;
                case VirtualPresentation.QVREventTypes.QVRClientLoginRequests:
                    // Login request events carry a different argument type, so they are cast again
                    // here. If the cast fails, qvrClientE is null and the next line throws.
                    VirtualPresentation.QVRClientLoginRequestsEventArgs qvrClientE = e as VirtualPresentation.QVRClientLoginRequestsEventArgs;
                    VirtualPresentation.QVRRemoteIdRequest[] qvrLoginRequests = qvrClientE.RemoteIDRequets;
                    foreach (VirtualPresentation.QVRRemoteIdRequest qvrLoginRequest in qvrLoginRequests)
                    {
                        HandleQVRLogin(qvrLoginRequest);
                    }
                    // update the remote id requests for processed login requests
                    vpm.UpdateRemoteIDRequests(qvrLoginRequests);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Passes the id array by reference to each host in turn. A host may replace the array, the
        /// next host then sees that replacement, and the array left after the last host is
        /// returned.
        /// </summary>
        private short[] SendHelpUpdateToHost(short[] remoteids)
        {
            for (int i = 0; i < this.hostManager.NumHosts; i++)
            {
                this.hostManager[i].SendDataHelpUpdate(ref remoteids);
            }

            return remoteids;
        }

        /// <summary>
        /// Copies the HelpRemotes keys into an array sized to the current count. Callers hold the
        /// HelpRemotes lock while this runs, so the count and the keys stay consistent.
        /// </summary>
        private short[] GetHelpRemoteIDs()
        {
            short[] remoteids = new short[HelpRemotes.Count];
            int i = 0;
            foreach (short remoteID in HelpRemotes.Keys)
            {
                remoteids[i] = remoteID;
                i++;
            }

            return remoteids;
        }

        /// <summary>
        /// Keeps HelpRemotes in step with the participant's RequestingHelp flag. Setting help adds
        /// the remote once with the display name, and clearing help removes it. A leading "~" is
        /// dropped from the name, so "~Ann" is shown as "Ann".
        /// </summary>
        private void UpdateParticipantHelpStatus(Participant p, bool needHelp)
        {
            p.RequestingHelp = needHelp;
            if (needHelp)
            {
                string pname;
                pname = p.Name;
                if (pname.StartsWith("~")) pname = pname.Substring(1, pname.Length - 1);
                if (!HelpRemotes.ContainsKey(p.RemoteID))
                    HelpRemotes.Add(p.RemoteID, pname);
            }
            else
            {
                if (HelpRemotes.ContainsKey(p.RemoteID))
                    HelpRemotes.Remove(p.RemoteID);
            }
        }

        /// <summary>
        /// Sends a self-paced AnswerData test event that carries the question ID cast to short, the
        /// question type and the answer text as stored.
        /// </summary>
        private void NotifyOfParticipantAnswer(Participant p, string userAnswer, Question q)
        {
            RemoteEventArgs args = CreateSelfPacedRemoteEvent(p);
            TestEventArgs testArgs = args.Value as TestEventArgs;
            testArgs.Type = TestEventType.AnswerData;

            TestModeAnswerResponse answerResponse = new TestModeAnswerResponse();
            answerResponse.QuestionNumber = (short)q.QuestionID;
            answerResponse.Type = q.Type;
            answerResponse.Answer = userAnswer;

            testArgs.Value = answerResponse;
            OnRemoteEvent(args);
        }

        private void NotifyOfTestComplete(Participant p)
        {
            RemoteEventArgs args = CreateSelfPacedRemoteEvent(p);
            ((TestEventArgs)args.Value).Type = TestEventType.Completed;

            OnRemoteEvent(args);
        }

        /// <summary>
        /// Builds a Test remote event for the participant with a fresh TestEventArgs as its value.
        /// The serial is copied only when one exists. Vote sessions get ActivityID 1 and all other
        /// sessions get 0, and in both cases the participant's test number is used.
        /// </summary>
        private RemoteEventArgs CreateSelfPacedRemoteEvent(Participant p)
        {
            RemoteEventArgs reArgs = new RemoteEventArgs();
            if (p.Serial != null) reArgs.RemoteSerial = p.Serial.Value;
            reArgs.Type = RemoteEventType.Test;
            reArgs.Remote = p.RemoteID;

            TestEventArgs testArgs = new TestEventArgs();
            reArgs.Value = testArgs;
            if (presentationType == PresentationType.Vote)
            {
                testArgs.ActivityID = 1;
                testArgs.TestNumber = p.TestNumber;
            }
            else
            {
                testArgs.ActivityID = 0;
                testArgs.TestNumber = p.TestNumber;
            }


            return reArgs;
        }

        /// <summary>
        /// When parsing fails, TryParse leaves test at 0, so non-numeric text and "0" are both
        /// ignored. Every presentation whose test number matches is sent through vpm, and the
        /// number is then remembered so that later notices for it do nothing.
        /// </summary>
        private void ProcessQVRTestNumber(string testNumber)
        {
            int test = 0;
            int.TryParse(testNumber, out test);

            if (test != 0 && !qvrTestNumbers.Contains(test))
            {

                foreach (IPresentation pres in presentations)
                {
                    if (pres.TestNumber == test)
                    {
                        vpm.SendPresentation(pres);
                        qvrTestNumbers.Add(test);
                    }

                }
            }
        }

        /// <summary>
        /// Handle the login request from a QVR client. The qvr client has login data in the UserData
        ///  and a SeatKey (Shell press key data) that is a unique identifier for the seat the qvr client
        ///  is sitting in. We can use this key to keep track of accounts.
        /// </summary>
        /// <param name="qvrLoginRequest"></param>
        private void HandleQVRLogin(VirtualPresentation.QVRRemoteIdRequest qvrLoginRequest)
        {
            // Login XML is parsed only when UserData is present. Otherwise an empty login-data
            // object carries just the seat key, so lookups by seat and the creation of anonymous
            // or self-forming participants can still go ahead.
            VirtualPresentation.QVRClientLoginData clientLoginData = null;
            if (qvrLoginRequest.UserData.Length > 0)
            {
                clientLoginData = VirtualPresentation.QVRClientLoginData.FromUserDataXml(XElement.Parse(qvrLoginRequest.UserData));
                clientLoginData.SeatKey = qvrLoginRequest.SeatKey;
            }
            else
            {
                // since data may not be included in the login data, we need to create a dummy clientLoginData
                clientLoginData = new VirtualPresentation.QVRClientLoginData();
                clientLoginData.SeatKey = qvrLoginRequest.SeatKey;
            }

            Participant p = null;
            if (clientLoginData != null)
                p = GetQVRParticipant(clientLoginData);

            // login (create a new participant if need be)
            LoginResult result = LoginQVRParticipant(p, clientLoginData);

            // Login, Roaming, and Deny when forceDuplicate is set all count as accepted. On
            // acceptance the request is given the participant's remote id. On refusal it is marked
            // Deny but still gets the remote id of any participant that was found.
            if (result == LoginResult.Login || result == LoginResult.Roaming || (result == LoginResult.Deny && forceDuplicate))
            {
                // reload the participant based on his ID.  If the participant was just created
                // the record's primary key id will be updated at this time
                if (p == null)
                    p = GetQVRParticipant(clientLoginData);

                if (p != null)
                {
                    qvrLoginRequest.RemoteId = p.RemoteID.ToString();
                    qvrLoginRequest.HasRemoteId = true; // this forces the remote id (which is zero otherwise) to be set
                }
                else
                {
                    qvrLoginRequest.LoginResult = LoginResult.UnknownError;
                    Trace.WriteLine("Could not log in QVR user with ID: " + clientLoginData.ParticipantID);
                }
            }
            else
            {
                qvrLoginRequest.LoginResult = LoginResult.Deny;
                if (p != null)
                {
                    qvrLoginRequest.RemoteId = p.RemoteID.ToString();
                    qvrLoginRequest.HasRemoteId = true; // this forces the remote id (which is zero otherwise) to be set
                }
            }
        }

        /// <summary>
        /// Extract the participant from the login data that was encapsulated in ClientData
        /// </summary>
        /// <param name="clientLoginData"></param>
        /// <returns></returns>
        private Participant GetParticipantFromQvrClientLoginData(VirtualPresentation.IQVRClientLoginData clientLoginData)
        {
            // Runs the full login for each answer or help record, which re-logs the participant
            // and refreshes their test number. Null is returned when the result is not an accepted
            // one, so callers skip that record.
            Participant p = GetQVRParticipant(clientLoginData);
            LoginResult result = LoginQVRParticipant(p, clientLoginData);

            if (result == LoginResult.Login || result == LoginResult.Roaming || (result == LoginResult.Deny && forceDuplicate))
            {
                if (p == null)
                    p = GetQVRParticipant(clientLoginData);
            }
            else
                p = null;

            return p;
        }

        /// <summary>
        /// Get the participant for the given client login data 
        /// </summary>
        /// <param name="clientLoginData"></param>
        /// <returns></returns>
        private Participant GetQVRParticipant(VirtualPresentation.IQVRClientLoginData clientLoginData)
        {
            // Lookups run in order and stop at the first hit. The first matches the OnlineID
            // property against the client's participant ID, the second uses the legacy online ID,
            // and the last is a plain participant-ID lookup that runs only for IDs that were
            // remapped from the seat map.
            Participant p = Student_Class.FindParticipant("OnlineID", clientLoginData.ParticipantID);
            if (p == null && clientLoginData.LegacyOnlineID != null) p = Student_Class.FindParticipantByOnlineID(clientLoginData.LegacyOnlineID);
            if (p == null && clientLoginData.LegacyOnlineID != null) p = Student_Class.FindParticipantByOnlineID(clientLoginData.ParticipantID);
            if (p == null && clientLoginData.IsLocalParticipantID) p = Student_Class.FindParticipant(clientLoginData.ParticipantID);

            return p;
        }

        /// <summary>
        /// Login the participant for the given QVR client login data, creating one if the session allows it.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="clientLoginData"></param>
        private LoginResult LoginQVRParticipant(Participant p, VirtualPresentation.IQVRClientLoginData clientLoginData)
        {
            // Only anonymous and self-forming sessions create participants here. Otherwise a
            // participant that was not found stays null, and the result stays Login without anyone
            // being logged in.
            LoginResult result = LoginResult.Login;

            // if there is no participant for the given login data AND the participantation mode is right then create a suitable participant
            if ((Student_Class.IsAnonymous || Student_Class.IsSelfForming))
            {
                // In an anonymous session the next virtual keypad number, VRCounter+1, is mapped
                // or tracked to a remote id, and the participant already bound to that remote is
                // reused and renamed "QVR User <ID>". Its serial is cleared, so the seat lookup
                // below falls back to VRCounter+1.
                if (Student_Class.IsAnonymous && p == null)
                {
                    short r = 0;
                    if (!remoteMapper.HasRemoteMap)
                        r = remoteMapper.TrackRemote(VRCounter+1, r, presentationSettings.SessionSettings.AddParticipants);
                    else
                        r = remoteMapper.MapRemote(VRCounter+1, presentationSettings.SessionSettings.AddParticipants);

                    // Create a new participant from the remotemap
                    p = Student_Class.FindParticipantByRemoteID(r);
                    if (p != null)
                    {
                        p.Serial = null;
                        p.FirstName = "QVR";
                        p.LastName = "User " + p.ParticipantID;
                    }
                }

                // A participant can still be missing when self-forming or when the anonymous
                // mapping found no one. manualNumber then supplies a fresh keypad serial. The
                // participant ID is the highest existing ID plus one in an anonymous session (41
                // gives 42), or otherwise the client's own ID parsed as a number, which becomes 0
                // if parsing fails.
                if (Student_Class.IsSelfForming && p == null)
                {
                    // determine the participant ID, which will be the next highest number (test session) or the remote id (anon session)
                    manualNumber++;
                    int keypadSerial = manualNumber;
                    UInt64 participantID;
                    if (Student_Class.IsAnonymous)
                        participantID = Student_Class.GetHighestParticipantID() + 1;
                    else
                        UInt64.TryParse(clientLoginData.ParticipantID, out participantID);

                    // create a participant
                    p = Student_Class.CreateParticipant(participantID.ToString(CultureInfo.InvariantCulture), keypadSerial, "QVR", "User " + participantID.ToString());
                }
                // Storing the participant ID as OnlineID, and writing it back into the login data,
                // lets later lookups by OnlineID find this participant again.
                if (p != null)
                {
                    p.SetProperty("OnlineID", p.ParticipantID);
                    p.LoginTime = DateTime.Now;

                    // set the reference ID that clients will use for this participant
                    clientLoginData.ParticipantID = p.ParticipantID;
                }
            }

            // if there is a participant for the selected login data, that data will have an ID (non-zero) and the quizzer
            // account will be logged into the participant manager
            if (p != null)
            {
                int keypadId;


                // get the serial of the QVRClient from the list of USB Qvr Clients
                keypadId = VRCounter + 1;
                if (QVRSeatMap.ContainsKey(clientLoginData.SeatKey))
                {
                    Participant qvrParticipant = QVRSeatMap[clientLoginData.SeatKey];
                    if (qvrParticipant.Serial.HasValue)
                        keypadId = qvrParticipant.Serial.Value;
                }


                short remoteid = 0;
                result = Student_Class.Login(keypadId, p.ParticipantID, ref remoteid);

                // On acceptance a seat not seen before is added to the map and VRCounter is
                // bumped. With VRCounter at 3 it becomes 4, so the next new seat gets keypad 5.
                // Repeat logins from a mapped seat leave the counter alone.
                if (result != LoginResult.UnknownError && (result != LoginResult.Deny || forceDuplicate))
                {
                    if (!this.QVRSeatMap.ContainsKey(clientLoginData.SeatKey))
                    {
                        VRCounter++;
                        QVRSeatMap.Add(clientLoginData.SeatKey, p);
                    }
                    p.TestNumber = clientLoginData.TestNumber;

                    p.RemoteID = remoteid;
                    p.LoginTime = DateTime.Now;

                    flashGraphController.UpdateQuestionXml_TotalRemotes(Student_Class.CurrentParticipants);
                    // The toolbar refresh goes through Control.Invoke so that it runs on the
                    // toolbar's UI thread. It is skipped until the toolbar's window handle exists.
                    if (ActionPoint.LorvatorToolbar != null && ActionPoint.LorvatorToolbar.IsHandleCreated)
                    {
                        GenericVoid del = ActionPoint.LorvatorToolbar.Refresh;
                        ActionPoint.LorvatorToolbar.Invoke(del);
                    }
                    ActionPoint.ChartManager.ParticipantCount = Student_Class.CurrentParticipants;
                    ToolbarParticipantEvent(ParticipantAction.Login, p.RemoteID);

                    // Self-paced sessions are told the participant ID for this remote. A Vote
                    // session whose participant has no test number yet is also asked to supply
                    // one.
                    if (IsSelfPaced())
                    {
                        RemoteEventArgs args = new RemoteEventArgs();
                        if (p.Serial.HasValue) args.RemoteSerial = p.Serial.Value;
                        args.Type = RemoteEventType.ParticipantID;
                        args.Remote = p.RemoteID;
                        args.Value = p.ParticipantID;
                        OnRemoteEvent(args);

                        if (p.TestNumber == 0 && this.presentationType == PresentationType.Vote)
                            NotifyOfTestNumber(p);
                    }
                }
            }
            // A non-zero test number from the client is applied even when the login was refused,
            // as long as a participant exists.
            if (p != null)
                if (clientLoginData.TestNumber != 0)
                    p.TestNumber = clientLoginData.TestNumber;

            return result;
        }


        // ClientReconnected and ClientHelpRequested are included here, as they relate to virtual remotes
        #region Collaboration events
        /// <summary>
        /// Handle the event from the CollaborationServer that notifies participant's login to the session
        /// </summary>
        /// <param name="e"></param>
        public void CollaborationClientConnected(Lorvator.Collaboration.ClientConnectedEventArgs e)
        {
            // Mirrors the QVR login flow for collaboration clients. The outcome is reported back
            // through the event arguments, and on acceptance they also receive the remote id.
            Participant p = GetCollaborationParticipant(e);
            LoginResult result = LoginCollaboationParticipant(p, e);
            if (result == LoginResult.Login || result == LoginResult.Roaming || (result == LoginResult.Deny && forceDuplicate))
            {
                // LoginCollaboationParticipant receives p by value, so a participant it creates is
                // found here again through the OnlineID and ParticipantID values it wrote.
                if (p == null)
                    p = GetCollaborationParticipant(e);

                if (p != null)
                {
                    e.RemoteID = p.RemoteID;
                    e.LoginResult = result;
                }
                else
                {
                    e.LoginResult = LoginResult.UnknownError;
                    Trace.WriteLine("Could not log in Collaboration user with ID: " + e.ParticipantID);
                }
            }
            else
                e.LoginResult = result;
        }

        /// <summary>
        /// A match on the client's UniqueID as online ID is tried first. The participant-ID lookup
        /// runs only when that fails and the client supplied a non-empty ID.
        /// </summary>
        private Participant GetCollaborationParticipant(Lorvator.Collaboration.ClientConnectedEventArgs e)
        {
            // first, look for the client ID they provide us in LoginData
            Participant p = Student_Class.FindParticipantByOnlineID(e.Client.UniqueID);
            // if we have not found it yet, we'll look it up in our user database
            if (p == null && !String.IsNullOrEmpty(e.ParticipantID))
                p = Student_Class.FindParticipant(e.ParticipantID);
            return p;
        }

        /// <summary>
        /// Follows the same creation, keypad and seat-map rules as LoginQVRParticipant, keyed by
        /// the client's UniqueID instead of a seat key. Participants created here are named
        /// "Collab. User &lt;ID&gt;", and every accepted login is marked able to collaborate.
        /// </summary>
        private LoginResult LoginCollaboationParticipant(Participant p, Lorvator.Collaboration.ClientConnectedEventArgs e)
        {
            LoginResult result = LoginResult.Login;

            // if there is no participant for the given login data AND the participantation mode is right then create a suitable participant
            if ((Student_Class.IsAnonymous || Student_Class.IsSelfForming))
            {
                if (Student_Class.IsAnonymous && p == null)
                {
                    short r = 0;
                    if (!remoteMapper.HasRemoteMap)
                        r = remoteMapper.TrackRemote(VRCounter + 1, r, presentationSettings.SessionSettings.AddParticipants);
                    else
                        r = remoteMapper.MapRemote(VRCounter + 1, presentationSettings.SessionSettings.AddParticipants);
                                        // Create a new participant from the remotemap
                    p = Student_Class.FindParticipantByRemoteID(r);
                    if (p != null)
                    {
                        p.Serial = null;
                    }
                }

                if (Student_Class.IsSelfForming && p == null)
                {
                    // determine the participant ID, which will be the next highest number (test session) or the remote id (anon session)
                    manualNumber++;
                    int keypadSerial = manualNumber;
                    UInt64 participantID;
                    if (Student_Class.IsAnonymous)
                        participantID = Student_Class.GetHighestParticipantID() + 1;
                    else
                        UInt64.TryParse(e.ParticipantID, out participantID);

                    // create a participant
                    p = Student_Class.CreateParticipant(participantID.ToString(CultureInfo.InvariantCulture), keypadSerial, "Collab.", "User " + participantID.ToString());
                }
                if (p != null)
                {
                    p.SetProperty("OnlineID", p.ParticipantID);
                    p.LoginTime = DateTime.Now;

                    // set the reference ID that clients will use for this participant
                    e.ParticipantID = p.ParticipantID;
                }
            }

            // if there is a participant for the selected login data, that data will have an ID (non-zero) and the quizzer
            // account will be logged into the participant manager
            if (p != null)
            {
                int keypadId;


                // get the serial of the QVRClient from the list of USB Qvr Clients
                keypadId = VRCounter + 1;
                // The collaboration client's UniqueID is used as the seat key, so QVR and
                // collaboration seats share one map and one VRCounter sequence.
                if (QVRSeatMap.ContainsKey(e.Client.UniqueID))
                {
                    Participant qvrParticipant = QVRSeatMap[e.Client.UniqueID];
                    if (qvrParticipant.Serial.HasValue)
                        keypadId = qvrParticipant.Serial.Value;
                }


                short remoteid = 0;
                result = Student_Class.Login(keypadId, p.ParticipantID, ref remoteid);

                if (result != LoginResult.UnknownError && (result != LoginResult.Deny || forceDuplicate))
                {
                    if (!this.QVRSeatMap.ContainsKey(e.Client.UniqueID))
                    {
                        VRCounter++;
                        QVRSeatMap.Add(e.Client.UniqueID, p);
                    }
                    p.TestNumber = e.TestNumber;

                    p.RemoteID = remoteid;
                    p.LoginTime = DateTime.Now;
                    // A participant on a collaboration client can collaborate (the dashboard lists them).
                    p.CanCollaborate = true;

                    flashGraphController.UpdateQuestionXml_TotalRemotes(Student_Class.CurrentParticipants);
                    if (ActionPoint.LorvatorToolbar != null && ActionPoint.LorvatorToolbar.IsHandleCreated)
                    {
                        GenericVoid del = ActionPoint.LorvatorToolbar.Refresh;
                        ActionPoint.LorvatorToolbar.Invoke(del);
                    }
                    ActionPoint.ChartManager.ParticipantCount = Student_Class.CurrentParticipants;
                    ToolbarParticipantEvent(ParticipantAction.Login, p.RemoteID);

                    if (IsSelfPaced())
                    {
                        RemoteEventArgs args = new RemoteEventArgs();
                        if (p.Serial.HasValue) args.RemoteSerial = p.Serial.Value;
                        args.Type = RemoteEventType.ParticipantID;
                        args.Remote = p.RemoteID;
                        args.Value = p.ParticipantID;
                        OnRemoteEvent(args);

                        if (p.TestNumber == 0 && this.presentationType == PresentationType.Vote)
                            NotifyOfTestNumber(p);

                    }
                }
            }
            if (p != null)
                if (e.TestNumber != 0)
                    p.TestNumber = e.TestNumber;
            return result;

        }

        /// <summary>
        /// A reconnecting client arrives with a new UniqueID but its old remote id. The entry in
        /// QVRSeatMap that points at a participant with that remote id is found, and its key is
        /// removed from qvrSeatMap.
        /// </summary>
        public void CollaborationClientReconnected(Lorvator.Collaboration.ClientConnectedEventArgs e)
        {
            // remove the stale entry from the collaboration mapping
            KeyValuePair<string, Participant> seatParticipantKVP = QVRSeatMap.FirstOrDefault((kvp) => kvp.Value.RemoteID == e.RemoteID);
            // FirstOrDefault on key/value pairs returns a default pair with a null key when
            // nothing matches, so a null key means there is nothing to remove.
            if (seatParticipantKVP.Key != null)
            {
                qvrSeatMap.Remove(seatParticipantKVP.Key);
            }


            // The participant is found by remote id alone, with no new login. The client gets back
            // its participant ID and test number, and its new UniqueID is added to qvrSeatMap for
            // that participant.
            Participant p = Student_Class.FindParticipantByRemoteID(e.RemoteID);
            if (p != null)
            {
                e.LoginResult = LoginResult.Login;
                e.ParticipantID = p.ParticipantID;
                e.TestNumber = p.TestNumber;

                qvrSeatMap.Add(e.Client.UniqueID, p);
            }
            else
            {
                e.LoginResult = LoginResult.UnknownError;
                Trace.WriteLine("Could not re-log in Collaboration user with remoteID: " + e.RemoteID);
            }
        }

        /// <summary>
        /// Records an answer from a logged-in collaboration client and returns the feedback to
        /// show. Null is returned for clients not in the seat map. Unlike the QVR path, an
        /// identical answer is recorded again, and only a different answer can be refused when
        /// changes are not allowed.
        /// </summary>
        public Lorvator.Collaboration.ClientAnswerResponse CollaborationClientAnswerReceived(Lorvator.Collaboration.ClientAnswer e)
        {
            Participant p = null;
            if (!this.QVRSeatMap.ContainsKey(e.Client.UniqueID))
            {
                Trace.WriteLine("***CollaborationClientAnswerReceived: answer from participant who isn't logged in!***");
                return null;
            }
            else
            {
                p = QVRSeatMap[e.Client.UniqueID];

                int slideNum = e.SlideNumber;
                string qvrAnswer = e.Answer;

                IPresentation checkPres = CurrentPresentation;
                if (presentationSettings.SessionSettings.PresentationType == PresentationType.MultipleSelfPaced)
                {
                    checkPres = FindPresentation(p.TestNumber);
                }
                // The question is looked up by both question ID and slide number. In a multiple
                // self-paced session the participant's stored test number picks the presentation.
                Question q = checkPres.GetQuestion(e.QuestionId, slideNum);
                if (isSpontaneousQuestion)
                {
                    q = GetSpontaneousQuestionWithSlideNumber(slideNum);
                }

                bool submitAnswer = true;
                Answer answer = p.GetAnswer(q.QuestionID);
                if (answer != null) // if the student has an answer already recorded...
                {
                    if (answer.Text != qvrAnswer) // ...and it's a different answer, 
                        if (!presentationSettings.SessionSettings.AllowChangedAnswers)
                            submitAnswer = false; // ...reject it if they're not allowed to change their answer
                }
                // A refused change gets an AnswerExists response, and nothing is recorded or sent
                // to charts.
                if (!submitAnswer)
                {
                    Lorvator.Collaboration.ClientAnswerResponse answerResponse = new Lorvator.Collaboration.ClientAnswerResponse(e.Client);
                    answerResponse.Feedback = TestFeedback.AnswerExists;
                    return answerResponse;
                }
                if (isSpontaneousQuestion) q = CurrentQuestion;

                AnswerEventArgs args = new AnswerEventArgs();

                RemoteAnswer remoteAnswer = new RemoteAnswer();

                switch (qvrAnswer.ToUpper())
                {
                    case "YES":
                        qvrAnswer = "Y";
                        break;
                    case "NO":
                        qvrAnswer = "N";
                        break;
                    case "TRUE":
                        qvrAnswer = "T";
                        break;
                    case "FALSE":
                        qvrAnswer = "F";
                        break;
                }

                if (q.Type == QuestionType.MathAnswer)
                {
                    qvrAnswer = HttpUtility.HtmlDecode(qvrAnswer);
                    qvrAnswer = MathAnswer.EncodeQVRTextAnswer(qvrAnswer);
                }

                // record the answer from the client (client sends responseTime in seconds)
                int timeStamp = (int)(e.ResponseTime * 1000.0f);
                Student_Class.RecordAnswer(q.QuestionID, (int)p.RemoteID, qvrAnswer, presentationSettings.SessionSettings.AllowChangedAnswers, isSpontaneousQuestion, currentTake, timeStamp);

                remoteAnswer.Answer = qvrAnswer;
                remoteAnswer.Question = q.QuestionID;
                remoteAnswer.TimeStamp = timeStamp;
                remoteAnswer.Response = Encoding.UTF8.GetBytes(qvrAnswer);

                if (IsSelfPaced())
                {
                    NotifyOfParticipantAnswer(p, qvrAnswer, q);
                }

                args.Answer = remoteAnswer;
                args.Remote = p.RemoteID;
                if (!this.answers.ContainsKey(args.Remote))
                {
                    OnAnswerEvent(args);
                    this.answers.Add(args.Remote, CurrentQuestionIndex);
                }
                ActionPoint.ChartManager.OnAnswerEvent(this, args);
                SendPointsToFlash(p.RemoteID, remoteAnswer);

                // score answer for feedback, if enabled
                Lorvator.Collaboration.ClientAnswerResponse response = new Lorvator.Collaboration.ClientAnswerResponse(e.Client);
                // Feedback is scored only when the session enables it and the question has a key.
                // CheckAnswer supplies both the status and the points. Any status other than
                // Correct is reported as Wrong.
                if (presentationSettings.SessionSettings.UseFeedback)
                {
                    if (!q.HasAnswer)
                    {
                        response.Feedback = TestFeedback.Received;
                    }
                    else
                    {
                        // figure out if the answer is correct or not
                        int points = 0;
                        response.AnswerStatus = q.CheckAnswer(qvrAnswer, out points);
                        // tell the client
                        response.Points = points;
                        bool isCorrect = (response.AnswerStatus == Lorvator.Data.Answers.AnswerStatus.Correct);


                        response.Feedback = isCorrect ? TestFeedback.Correct : TestFeedback.Wrong;
                    }
                }
                else
                    response.Feedback = TestFeedback.Received;

                return response;
            }
        }

        /// <summary>
        /// Applies a collaboration client's help flag and sends the new help list to the hosts. The
        /// list is taken under the HelpRemotes lock and sent after the lock is released. Requests
        /// from clients missing from the seat map are only traced.
        /// </summary>
        public void CollaborationClientHelpRequestReceived(Lorvator.Collaboration.ClientHelp clientHelp)
        {
            Participant p = null;
            if (!this.QVRSeatMap.ContainsKey(clientHelp.Client.UniqueID))
            {
                Trace.WriteLine("***CollaborationClientHelpRequestReceived: help request from participant who isn't logged in!***");
                return;
            }
            else
            {
                p = QVRSeatMap[clientHelp.Client.UniqueID];

                short[] remoteids;
                lock (HelpRemotes)
                {
                    UpdateParticipantHelpStatus(p, clientHelp.NeedHelp);
                    remoteids = GetHelpRemoteIDs();
                }
                SendHelpUpdateToHost(remoteids);
                return;
            }
        }
        #endregion
    }
}

/*
 * Dispatches the events a remote base raises to the presentation player. These cover logins,
 * answers, stored-answer and question-text lookups, self-paced test traffic, help requests,
 * instructor keys, chart requests, and tablet menu and soft-key messages. One handler branches on
 * e.Type and replies through the sending base, or through hidBase for long answers and question
 * text. Along the way it updates shared player state: Student_Class, remoteTypes, answers,
 * completedTests, HelpRemotes, waitList, and the pick and game-menu flags. Several branches pass
 * the event on to OnRemoteEvent, and UI work is marshalled with Invoke onto the parent, toolbar or
 * form threads. An exception escaping any branch is traced and shown under error 2140.
 */
#define NEW_INI
using System;

using System.IO;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Media;

using Microsoft.Win32;

using Telerik.WinControls;
using Telerik.WinControls.UI;

using Lorvator;
using Lorvator.Remotes;
using Lorvator.Data;
using Lorvator.Shared;
using Lorvator.Data.Answers;
using Lorvator.Flash;
using Lorvator.Flash.Graph;
using Lorvator.ActionPoint.Tablet;
using static Lorvator.ActionPoint.Tablet.TabletProcessing;
using Lorvator.Collaboration;

using AnswerStatus = Lorvator.Remotes.AnswerStatus;

namespace Lorvator.ActionPoint
{
    #region Event Args
    public partial class PresentationPlayer : ILorvatorToolbarHost
    {
        #region Remote Events ////////////////////////////////////////////////////////////////

        /// <summary>
        /// Handles one event from a remote base by branching on e.Type, and returns early once a
        /// branch has sent its reply. Some branches rewrite e.Remote, e.Value or command.KeyPress
        /// before forwarding, so OnRemoteEvent listeners see the assigned participant ID rather
        /// than the slot the base reported. UI updates below go through Invoke or check for a
        /// created handle, so the handler does not assume it runs on the UI thread.
        /// </summary>
        public virtual void RemoteBase_RemoteEvent(object sender, RemoteEventArgs e)
        {
            // Everything below runs inside this try. A malformed payload or failed cast in any
            // branch therefore ends in the error 2140 report at the bottom instead of escaping to
            // the caller that raised the event.
            try
            {
                // A sender that is not an IRemoteBase leaves Base null, and most branches call
                // Base without a null check.
                IRemoteBase Base = sender as IRemoteBase;
                // The first base that reports an event is kept as hidBase and used for every Q2
                // long-answer and question-text reply. The cast throws if that base is not an
                // HIDRemoteBase; the outer catch then reports it.
                if (hidBase==null && Base != null )
                    hidBase = (Lorvator.Remotes.Base.HIDRemoteBase)Base;
                

                // A login ends in one of three ways: AcceptLogin with a participant ID, DenyLogin
                // with a reason, or RequestUserLogin asking the remote to enter its ID again. With
                // UseLogin the typed user ID decides the participant. Without it, the remote
                // serial is mapped to a remote ID.
                if (e.Type == RemoteEventType.NetworkLogin)
                {                    
                    
                    RemoteLogin login = (RemoteLogin)e.Value;
                    // Leading and trailing NUL and space characters are removed. An ID sent as "0"
                    // followed by NULs therefore takes the same path as a plain "0" below.
                    login.UserID = login.UserID.Trim(new[] { '\0', ' ' });
                    // Masking with IsQ2Remote isolates that one flag from the other LoginType
                    // bits. The resulting bIsRemoteControl is stored in remoteTypes, and that
                    // entry later switches on the Q2 answer checks and Q2 feedback.
                    LoginType _login = login.LoginType & LoginType.IsQ2Remote;
                    bool bIsRemoteControl = (_login == LoginType.IsQ2Remote);

                    // Remote 0 is accepted as ID 0 before the NoRemotes and UseLogin checks, so
                    // the instructor unit always joins whatever the login settings are.
                    if (e.Remote == 0) // instructor remote
                    {
                        AnswerStatus flags = 0;
                        flags |= AnswerStatus.NoAudience;   // set audience OFF
                        flags |= AnswerStatus.NotTimed;     // don't time anything for the instructor unit

                        Base.AcceptLogin(e.RemoteSerial, 0, 0, flags);
                        
                        return;
                    }


                    // With NoRemotes set, every student login is refused and only the instructor
                    // unit above can join.
                    if (Settings.NoRemotes)
                    {
                        Base.DenyLogin(e.RemoteSerial, e.Remote, DenyReason.NotRegistered);
                        return;
                    }

                    if (presentationSettings.SessionSettings.UseLogin)
                    {
                       

                        if (presentationSettings.SessionSettings.UseLoginTimeOut)
                        {
                            // The timeout is counted in minutes from PresentationStartTime. With
                            // LoginTimeOut 10, a login 12 minutes after start gives 12 > 10 and is
                            // denied with SequenceDone. A login at exactly 10 minutes is still let
                            // through.
                            if (DateTime.Now.Subtract(PresentationStartTime).TotalMinutes > presentationSettings.SessionSettings.LoginTimeOut)
                            {
                                Base.DenyLogin(e.RemoteSerial, e.Remote, DenyReason.SequenceDone);
                                return;
                            }
                        }
                        // An empty ID or "0" means nothing usable was entered. The remote is asked
                        // for its user ID again instead of being accepted or denied.
                        if (login.UserID == string.Empty || login.UserID == "0")
                        {
                            Base.RequestUserLogin(e.Remote);
                        }
                        else
                        {
                            short RemoteID = 0;
                            // Login reports how the typed ID matched and fills RemoteID through
                            // the ref argument. The Exists and Roaming branches below use that
                            // filled value. RemoteID starts at 0.
                            LoginResult action = Student_Class.Login(e.RemoteSerial, login.UserID, ref RemoteID);

                            // NotFound and ForceSuccess both lead to creating a new participant,
                            // but only when AddParticipants is on. Otherwise the remote is denied
                            // as NotRegistered.
                            if (action == LoginResult.NotFound || action == LoginResult.ForceSuccess)
                            {
                                if (presentationSettings.SessionSettings.AddParticipants)
                                {
                                    // An unknown ID is accepted at once in two cases. The first is
                                    // when ConfirmUnknownUserID is off. The second is when the
                                    // same ID is already in waitList, which happens after the
                                    // remote entered it once and was asked to enter it again.
                                    if (waitList.ContainsKey(login.UserID) || !presentationSettings.AdvancedSettings.ConfirmUnknownUserID)
                                    {
                                        // manualNumber is the running counter of assigned remote
                                        // IDs and is incremented before use. If it was 4, the new
                                        // participant gets ID 5, and that same number goes to
                                        // AcceptLogin, remoteTypes, the login screen and the
                                        // toolbar event.
                                        manualNumber++;
                                        Student_Class.CreateParticipant(login.UserID, e.RemoteSerial, manualNumber);
                                        AnswerStatus AnsStat = 0;
                                        // Student logins start with NotTimed and NoAudience. When
                                        // ForgetUserIDinRoaming is on, &= ~NotTimed clears that
                                        // one bit and leaves only NoAudience set.
                                        AnsStat = AnswerStatus.NotTimed | AnswerStatus.NoAudience;
                                        if (presentationSettings.AdvancedSettings.ForgetUserIDinRoaming) AnsStat &= ~AnswerStatus.NotTimed;

                                        Base.AcceptLogin(e.RemoteSerial, e.Remote, (short)manualNumber, AnsStat);
                                        // remoteTypes keeps the first Q2 flag recorded for an ID.
                                        // A later login on the same ID does not overwrite it,
                                        // because Add is skipped when the key exists.
                                        if (!remoteTypes.ContainsKey(manualNumber)) remoteTypes.Add(manualNumber, bIsRemoteControl);

                                        // In self-paced modes the event is forwarded with e.Remote
                                        // replaced by the assigned ID and e.Value replaced by the
                                        // user ID string. Listeners therefore receive the
                                        // participant, not the RemoteLogin payload.
                                        if (IsSelfPaced())
                                        {
                                            e.Remote = (short)manualNumber;
                                            e.Value = login.UserID;
                                            OnRemoteEvent(e);
                                        }

                                        studentsAdded = true;

                                        // The login screen row is added only while that screen is
                                        // showing. The new participant count is then pushed to the
                                        // graph XML, ChartManager and the toolbar participant
                                        // event, so all the totals agree.
                                        if (presentationSettings.SessionSettings.ShowLoginScreen && loginScreen.Visible) loginScreen.AddParticipant(manualNumber, login.UserID, Student_Class.GetParticipantName(manualNumber));
                                        flashGraphController.UpdateQuestionXml_TotalRemotes(Student_Class.CurrentParticipants);
                                        if (!IsSelfPaced())
                                        {
                                            UpdateToolbar();
                                        }
                                        ActionPoint.ChartManager.ParticipantCount = Student_Class.CurrentParticipants;
                                        ToolbarParticipantEvent(ParticipantAction.Login, manualNumber);
                                    }
                                    else
                                        if (presentationSettings.AdvancedSettings.ConfirmUnknownUserID)
                                        {
                                            //use case
                                            //1 host holds remote on instructor view, holds key 5 paired with instructor
                                            //2 host holds remote with user remote, paired with student user
                                            //3 host returns remote to rack, reassigned remote as instructor
                                            //returns instructor id but with student remote, unable to connect, need to confirm host unit as instructor again
                                            string _key = "0";
                                            // waitList pairs a typed user ID with the serial that
                                            // typed it. Any earlier entry for this serial is found
                                            // by scanning the values, with "0" meaning none was
                                            // found. If several keys carry this serial, only the
                                            // last one seen is removed.
                                            IDictionaryEnumerator enumerator1 = waitList.GetEnumerator();
                                            while (enumerator1.MoveNext())
                                            {
                                                if (Convert.ToInt32(enumerator1.Value) == e.RemoteSerial)
                                                    _key = enumerator1.Key.ToString();
                                            }
                                            if (_key != "0"){
                                                waitList.Remove(_key);
                                            }
                                            // Add cannot collide here, because this branch is only
                                            // reached when waitList lacks login.UserID. The remote
                                            // is then asked to log in again, and entering the same
                                            // ID a second time passes the ContainsKey test above.
                                            waitList.Add(login.UserID, e.RemoteSerial);
                                            Base.RequestUserLogin(e.Remote);
                                        }
                                }
                                else Base.DenyLogin(e.RemoteSerial, e.Remote, DenyReason.NotRegistered);
                            }
                            else if (action == LoginResult.Exists)
                            {
                                // With forceDuplicate, an ID that already has a participant logs
                                // in again as a new participant on a new remote ID. Otherwise the
                                // remote is asked to re-enter its ID.
                                if (forceDuplicate)
                                {
                                    Participant htmp;
                                    Participant newPart;
                                    htmp = Student_Class.FindParticipantBySerial(e.RemoteSerial);
                                    manualNumber++;
                                    // If FindParticipant returns a participant, its ParticipantID
                                    // is reused for the new record. Otherwise the typed user ID is
                                    // used.
                                    newPart = Student_Class.FindParticipant(login.UserID);
                                    if (newPart != null) newPart = Student_Class.CreateParticipant(newPart.ParticipantID, e.RemoteSerial, manualNumber);
                                    else newPart = Student_Class.CreateParticipant(login.UserID, e.RemoteSerial, manualNumber);

                                    AnswerStatus AnsStat = 0;
                                    AnsStat = AnswerStatus.NotTimed | AnswerStatus.NoAudience;
                                    if (presentationSettings.AdvancedSettings.ForgetUserIDinRoaming) AnsStat &= ~AnswerStatus.NotTimed;

                                    // On this path the accepted ID is newPart.RemoteID as returned
                                    // by CreateParticipant, not manualNumber directly. The same
                                    // value keys remoteTypes, the login screen row and the toolbar
                                    // event.
                                    Base.AcceptLogin(e.RemoteSerial, e.Remote, newPart.RemoteID, AnsStat);
                                    if (!remoteTypes.ContainsKey(newPart.RemoteID)) remoteTypes.Add(newPart.RemoteID, bIsRemoteControl);

                                    if (IsSelfPaced())
                                    {                                        
                                        e.Remote = newPart.RemoteID;
                                        e.Value = login.UserID;
                                        OnRemoteEvent(e);                                        
                                    }

                                    studentsAdded = true;

                                    if (presentationSettings.SessionSettings.ShowLoginScreen && loginScreen.Visible) loginScreen.AddParticipant(newPart.RemoteID, login.UserID.ToString(), Student_Class.GetParticipantName(newPart.RemoteID));
                                    flashGraphController.UpdateQuestionXml_TotalRemotes(Student_Class.CurrentParticipants);

                                    if (!IsSelfPaced())
                                    {
                                        // The toolbar refresh is marshalled with Invoke, and only
                                        // when the toolbar exists and has a window handle;
                                        // Control.Invoke needs a created handle. Before the handle
                                        // exists, the refresh is simply skipped.
                                        PresentationPlayer.GenericVoid del1 = LorvatorToolbar != null ? new PresentationPlayer.GenericVoid(LorvatorToolbar.Refresh) : null;
                                        if (LorvatorToolbar != null && LorvatorToolbar.IsHandleCreated) LorvatorToolbar.Invoke(del1);
                                    }

                                    ActionPoint.ChartManager.ParticipantCount = Student_Class.CurrentParticipants;
                                    ToolbarParticipantEvent(ParticipantAction.Login, newPart.RemoteID);
                                }
                                else
                                {
                                    // RequestUserLogin is sent to the RemoteID that Login filled
                                    // in, and the remote is not accepted.
                                    Base.RequestUserLogin(RemoteID);
                                }
                            }
                            else if (action == LoginResult.Roaming)
                            {
                                // Roaming creates no participant and leaves manualNumber
                                // unchanged. The existing remote ID that Login returned for this
                                // user ID is accepted on the new serial, with the same status flag
                                // rules as above.
                                AnswerStatus AnsStat = 0;
                                AnsStat = AnswerStatus.NotTimed | AnswerStatus.NoAudience;
                                if (presentationSettings.AdvancedSettings.ForgetUserIDinRoaming) AnsStat &= ~AnswerStatus.NotTimed;

                                Base.AcceptLogin(e.RemoteSerial, e.Remote, RemoteID, AnsStat);
                                if (IsSelfPaced())
                                {
                                    e.Remote = RemoteID;
                                    e.Value = login.UserID;
                                    OnRemoteEvent(e);
                                }

                                if (!remoteTypes.ContainsKey(RemoteID)) remoteTypes.Add(RemoteID, bIsRemoteControl);
                                if (presentationSettings.SessionSettings.ShowLoginScreen && loginScreen.Visible) loginScreen.AddParticipant(RemoteID, login.UserID, Student_Class.GetParticipantName(RemoteID));
                                if (flashGraphController != null)
                                    flashGraphController.UpdateQuestionXml_TotalRemotes(Student_Class.CurrentParticipants);
                                if (!IsSelfPaced())
                                {
                                    PresentationPlayer.GenericVoid del1 = LorvatorToolbar != null ? new PresentationPlayer.GenericVoid(LorvatorToolbar.Refresh) : null;
                                    if (LorvatorToolbar != null && LorvatorToolbar.IsHandleCreated) LorvatorToolbar.Invoke(del1);
                                }
                                
                                ActionPoint.ChartManager.ParticipantCount = Student_Class.CurrentParticipants;
                                ToolbarParticipantEvent(ParticipantAction.Login, RemoteID);
                            }                            
                        }
                    }
                    else
                    {
                        // new Remote Key Login Logic
                        short desiredID = 0;
                        // Without a remote map, the mapper tracks serials as they arrive. A remote
                        // whose login carries the HasExpDate flag passes its ExpirationDate, cast
                        // to short, as the desired ID; otherwise the desired ID is 0. With a map,
                        // MapRemote gives the serial's ID. AddParticipants is passed to both
                        // calls.
                        if (!remoteMapper.HasRemoteMap)
                        {
                            if ((login.LoginType & LoginType.HasExpDate) == LoginType.HasExpDate)
                                desiredID = (short)login.ExpirationDate;
                            desiredID = remoteMapper.TrackRemote(e.RemoteSerial, desiredID, presentationSettings.SessionSettings.AddParticipants);
                        }
                        else
                            desiredID = remoteMapper.MapRemote(e.RemoteSerial, presentationSettings.SessionSettings.AddParticipants);

                        // LoginRemote has the final say. WRONG_CHANNEL_CODE makes the base send
                        // the desired-channel setting and then deny. -1 denies. Any other value is
                        // the accepted remote ID.
                        short remoteID = Student_Class.LoginRemote(e.RemoteSerial, presentationSettings.SessionSettings.AddParticipants, desiredID);
                        if (remoteID == ActionPoint.WRONG_CHANNEL_CODE)
                        {                       
                            Base.SendGenericData((byte)SettingCode.DesiredChannel, ref _dataDesiredChannel);
                            Base.DenyLogin(e.RemoteSerial, e.Remote, DenyReason.NotRegistered);
                        }
                        else if (remoteID == -1)
                        {                           
                            Base.DenyLogin(e.RemoteSerial, e.Remote, DenyReason.NotRegistered);
                        }
                        else
                        {
                            // Remotes on this path always get NotTimed and NoAudience;
                            // ForgetUserIDinRoaming is not applied here.
                            AnswerStatus AnsStat = 0;
                            AnsStat = AnswerStatus.NotTimed | AnswerStatus.NoAudience;

                            Base.AcceptLogin(e.RemoteSerial, e.Remote, remoteID, AnsStat);

                            if (IsSelfPaced())
                            {
                                // On this path e.Value is set to the numeric ID instead of a user
                                // ID string, so self-paced listeners receive either type depending
                                // on how the remote logged in.
                                e.Value = remoteID;
                                e.Remote = remoteID;
                                OnRemoteEvent(e);                                
                            }


                            if (!remoteTypes.ContainsKey(remoteID)) remoteTypes.Add(remoteID, bIsRemoteControl);
                            // The participant count is read once and reused for the graph XML and
                            // ChartManager, so both see the same number.
                            int partCount = Student_Class.CurrentParticipants;
                            flashGraphController.UpdateQuestionXml_TotalRemotes(partCount);
                            
                            if (!IsSelfPaced())
                            {
                                PresentationPlayer.GenericVoid del1 = LorvatorToolbar != null ? new PresentationPlayer.GenericVoid(LorvatorToolbar.Refresh) : null;
                                // Besides needing a handle, this refresh also skips a toolbar that
                                // has been disposed.
                                if (LorvatorToolbar != null && LorvatorToolbar.IsHandleCreated && !LorvatorToolbar.IsDisposed) LorvatorToolbar.Invoke(del1);
                            }
                            
                            // No user ID was typed on this path, so the row is labelled "Remote "
                            // plus the ID, for example "Remote 7".
                            if (presentationSettings.SessionSettings.ShowLoginScreen && loginScreen.Visible) loginScreen.AddParticipant(remoteID, "Remote " + remoteID.ToString(), Student_Class.GetParticipantName(remoteID));

                            ActionPoint.ChartManager.ParticipantCount = partCount;
                            ToolbarParticipantEvent(ParticipantAction.Login, remoteID);
                        }                       
                    }

                }
                else if (e.Type == RemoteEventType.Question)
                {
                    // A Question event carries a RemoteAnswer. The steps are: instructor handling,
                    // refusal of answers for another question, buzz-in, answer normalization, Q2
                    // checks, feedback to the remote, then notification, points, recording and the
                    // optional live chart.
                    RemoteAnswer answer = (RemoteAnswer)e.Value;
                    if (e.Remote == 0) // instructor remote
                    {
                        // The flash acknowledgement to the instructor unit is best effort; a
                        // failure must not stop the spontaneous question below.
                        try { Base.Flash(0); }
                        catch { }
                        // When Flash content is loaded, it receives the instructor key as a
                        // KeySpontaneous message holding the answer type and answer text.
                        if (IsFlashContentLoaded)
                        {
                                     
                            Flash.ExternalInterface.FlashSetValue kpSpont = new Flash.ExternalInterface.FlashSetValue();
                            kpSpont.EventName = "KeySpontaneous";
                            kpSpont.Element = answer.Type.ToString();
                            kpSpont.Value = answer.Answer.ToString();
                            OnFlashContentInstructorRemoteKeySpontaneous(kpSpont.ToString());
                        }

                        // DoSpontaneousQuestion runs through parent.Invoke on the thread that owns
                        // the parent control. This handler waits for it to finish before
                        // returning.
                        parent.Invoke(new Action(delegate()
                        {
                            DoSpontaneousQuestion(Base, answer);
                        }));

                        return;
                    }

                    try
                    {
                        // Outside spontaneous mode, an answer tagged with a question other than
                        // CurrentQuestionIndex is refused and not recorded. Long answers get
                        // Invalid through hidBase; other answers just flash the remote. Any
                        // exception in this check is swallowed and processing goes on.
                        if (!isSpontaneousQuestion && answer.Question != CurrentQuestionIndex)
                        {
                            if (answer.IsLongAnswer && hidBase != null)
                            {
                                hidBase.SendLongAnswerFeedback(e.Remote, TestFeedback.Invalid);
                            }
                            else
                                Base.Flash(e.Remote);
                            return;
                        }
                    }
                    catch { }
                    // In buzz-in mode the first remote to answer is picked and the mode ends. The
                    // answer itself is neither checked nor recorded.
                    if (isBuzzIn)
                    {
                        PickStudent(e.Remote);
                        isBuzzIn = false;
                        return;
                    }

                    Question q = null;
                    // Commas are stripped from answers of every type except the listed free-text
                    // and multi-part types, so "A,C" becomes "AC". For the listed types the answer
                    // is kept exactly as sent.
                    if (answer.Type != QuestionType.ExtFillInAllAnswers
                        &&   answer.Type != QuestionType.ExtFillInBlank
                        &&   answer.Type != QuestionType.FillInBlankMulti
                        &&   answer.Type != QuestionType.LongAnswer
                        &&   answer.Type != QuestionType.MarkupImage
                        &&   answer.Type != QuestionType.Polling
                        &&   answer.Type != QuestionType.ShortAnswerMulti
                        && answer.Type != QuestionType.SpecificSequenceMulti) //Q2 Check for New Markup Image QuestionType to bypass.
                    answer.Answer = answer.Answer.Replace(",", "");

                    // In spontaneous mode the answer must carry the current question's
                    // SpontaneousQuestionNumber or it is refused as above. In normal mode the
                    // question is looked up by the number in the answer.
                    if (isSpontaneousQuestion)
                    {
                        q = CurrentQuestion;
                        if (q.SpontaneousQuestionNumber != answer.Question)
                        {
                            if (answer.IsLongAnswer && hidBase != null)
                            {
                                hidBase.SendLongAnswerFeedback(e.Remote, TestFeedback.Invalid);
                            }
                            else
                                Base.Flash(e.Remote);
                            return;
                        }
                    }
                    else
                        q = CurrentPresentation.GetQuestion(answer.Question);

                    // Only remotes flagged as Q2 at login go through PrepareQ2Answer, which may
                    // rewrite the answer through ref. A false result is reported as invalid data
                    // and the answer is dropped. A second answer is refused when
                    // AllowChangedAnswers is off and AnswerExists finds an earlier one.
                    if (remoteTypes.ContainsKey(e.Remote) && remoteTypes[e.Remote])
                    {
                        bool Q2Status = PrepareQ2Answer(q, ref answer);
                        if (!Q2Status)
                        {
                            Base.InvalidDataQ2(e.Remote);
                            return;
                        }

                        if (AnswerExists(e.Remote, answer) && !presentationSettings.SessionSettings.AllowChangedAnswers)
                        {
                            Base.NoMultipleAnswersQ2(e.Remote);
                            return;
                        }
                    }
                    // With UseFeedback on and an answer key present, the remote is told correct or
                    // wrong. A question without a key, or UseFeedback off, only gets a receipt:
                    // Received or a flash. Long answers go through hidBase. Send failures are
                    // swallowed so the answer is still recorded.
                    try
                    {
                        if (presentationSettings.SessionSettings.UseFeedback)
                        {
                            if (!q.HasAnswer)
                            {
                                if (answer.IsLongAnswer && hidBase != null)
                                {
                                    hidBase.SendLongAnswerFeedback(e.Remote, TestFeedback.Received);
                                }
                                else
                                    Base.Flash(e.Remote);
                            }
                            else
                            {
                                bool iscorrect = CheckAnswer(answer) == Lorvator.Data.Answers.AnswerStatus.Correct;

                                if (answer.IsLongAnswer && hidBase != null) //Q2
                                {
                                    if (iscorrect)
                                        hidBase.SendLongAnswerFeedback(e.Remote, TestFeedback.Correct);
                                    else
                                        hidBase.SendLongAnswerFeedback(e.Remote, TestFeedback.Wrong);
                                }
                                else
                                    Base.SendFeedback(e.Remote, iscorrect);
                            }
                        }
                        else
                        {
                            if (answer.IsLongAnswer && hidBase != null)
                            {
                                hidBase.SendLongAnswerFeedback(e.Remote, TestFeedback.Received);
                            }
                            else
                                Base.Flash(e.Remote);
                        }
                    }
                    catch { }

                    AnswerEventArgs args = new AnswerEventArgs();
                    args.Answer = answer;
                    args.Remote = e.Remote;

                    // answers maps a remote to a question index. OnAnswerEvent is raised only
                    // while the remote has no entry, whereas ChartManager is told about every
                    // answer, changed ones included.
                    if (!answers.ContainsKey(e.Remote))
                    {
                        OnAnswerEvent(args);
                        answers.Add(e.Remote, CurrentQuestionIndex);
                    }
                    ActionPoint.ChartManager.OnAnswerEvent(this, args);

                    #region Update Points
                    // SendPointsToFlash and RecordAnswer both see the normalized answer text:
                    // commas stripped where that applies and the Q2 rewrite applied.
                    SendPointsToFlash(e.Remote, answer);
                    #endregion

                    #region Save Answer
                    // RecordAnswer receives the spontaneous flag, the current take and the
                    // remote's time stamp. AllowChangedAnswers is passed along with them.
                    Student_Class.RecordAnswer(answer.Question, e.Remote, answer.Answer, presentationSettings.SessionSettings.AllowChangedAnswers, isSpontaneousQuestion, currentTake, answer.TimeStamp);
                    #endregion
                    
                    // The live chart update runs only when DrawChartAfterQuestion equals 1 and the
                    // Flash graph is both enabled and currently visible.
                    if (presentationSettings.AdvancedSettings.DrawChartAfterQuestion == 1 && 
                        presentationSettings.SessionSettings.UseFlashGraph &&
                        flashGraphController.IsFlashGraphVisible)
                    {
                        #region allow get table visible
                        // The table is marked ANSWERED first. Then FlashTableAnswered runs on the
                        // parent's thread to report that status to Flash.
                        flashGraphController.ShowHideTable(FlashGraphController.FlashGraphTableStatus.ANSWERED);

                        //(2)report the table display status changed to flash
                        PresentationPlayer.GenericVoid ShowFlashTableStatus = new PresentationPlayer.GenericVoid(FlashTableAnswered);
                        this.parent.Invoke(ShowFlashTableStatus);
                        #endregion

                        #region draw real time result chart
                        // RefreshFlash is skipped while WizTeachOrRemember is set. The progress
                        // indicator is updated either way, with the participant total, the number
                        // who answered in this take, and the current results.
                        if (!this.WizTeachOrRemember)                
                            this.RefreshFlash();

                        this.progressIndicator.TotalRemotes = Student_Class.CurrentParticipants;
                        this.progressIndicator.Answers = Student_Class.CurrentTakeParticipants;
                        this.progressIndicator.UpdateGraph(Student_Class.CurrentResults);
                        #endregion
                    }
                }
                else if (e.Type == RemoteEventType.DataAnswerDataRequest)
                {
                    // Lookup of a stored answer for a remote. The payload is a byte array: the
                    // first byte is a question number and the second a question type code, each
                    // widened to 0–255.
                    int remote1 = e.Remote;

                    byte[] recvdData = new byte[2];
                    recvdData = e.Value as byte[];

                    int pollQuestionNumber = recvdData[0];
                    int pollQuestionType = recvdData[1];

                    Participant parPoll = Student_Class.FindParticipantByRemoteID(remote1);
                    Lorvator.Shared.Feedback fb = Shared.Feedback.NotGraded; //Q2, changed Feedback to Lorvator.Shared.Feedback to remove conflict for flash.exinterface

                    // The byte pairs tested here select the GiveLastAnswer path. Any other pair
                    // asks for the answer to the question numbered by the first byte.
                    if ((recvdData[0] == 253 && recvdData[1] == 253) || (pollQuestionType == 40 && pollQuestionNumber == 253))  //GiveLastAnswer
                    {
                        ParticipantAnswer parAnswer = null;
                        // In MultipleSelfPaced sessions, participants can be on different tests,
                        // so the presentation is chosen by the participant's TestNumber. An
                        // unknown remote falls back to CurrentPresentation.
                        IPresentation parPres = CurrentPresentation;
                        if (parPoll != null)
                        {
                            if (presentationSettings.SessionSettings.PresentationType == PresentationType.MultipleSelfPaced)
                            {
                                parPres = FindPresentation( parPoll.TestNumber);
                            }
                        }
                        parAnswer = Student_Class.GetLastAnswer(remote1, parPres);

                        if (parAnswer != null)
                        {
                            if (presentationSettings.SessionSettings.UseFeedback)
                                fb = parAnswer.Feedback;
                            // A remote that has completed its test is sent the question number one
                            // past the last question's ID, typed as an information slide with no
                            // answer. A last QuestionID of 24 yields 25.
                            if (completedTests.ContainsKey(e.Remote))
                            {
                                int endQuestion = parPres.Questions[parPres.Questions.Count - 1].QuestionID + 1;
                                Base.SendDataAnswerData(parAnswer.RemoteID, endQuestion, QuestionType.InformationSlide, Shared.Feedback.NotGraded, string.Empty);//Q2
                            }
                            else
                            {
                                Base.SendDataAnswerData(parAnswer.RemoteID, parAnswer.ID, parAnswer.Type, fb, parAnswer.Answer);
                            }

                        }
                        else
                        {
                            // With no stored answer, the remote is pointed at question 1 using the
                            // type of the first non-information question. With no presentation,
                            // the type code from the request is echoed back.
                            if (parPres != null)
                            {
                                Question parQuestion = ((parPres as BasePresentation).FirstNonInfoQuestion());
                                Base.SendDataAnswerData((short)remote1, 1, parQuestion.Type, Shared.Feedback.NotGraded, string.Empty);//Q2
                            }
                            else
                            {
                                Base.SendDataAnswerData((short)remote1, 1, (QuestionType)pollQuestionType, Shared.Feedback.NotGraded, string.Empty);//Q2
                            }
                        }
                    }
                    else  //GiveAnswerN - send answer for the specified question # (zero based);
                    {
                        ParticipantAnswer pollAnswer = null;
                        IPresentation parPresent = CurrentPresentation;
                        if (parPoll != null)
                        {
                            if (presentationSettings.SessionSettings.PresentationType == PresentationType.MultipleSelfPaced)
                            {
                                parPresent = FindPresentation(parPoll.TestNumber);
                            }
                        }
                        
                        // GiveAnswerN sends the stored answer and its feedback if one exists.
                        // Otherwise it sends an empty, ungraded reply carrying the question's
                        // type, or the requested type code when the presentation or question is
                        // missing.
                        pollAnswer = Student_Class.GetParticipantAnswer(remote1, pollQuestionNumber, parPresent);
                        
                        if(pollAnswer != null)
                        {
                            // Feedback stays NotGraded unless UseFeedback is on.
                            if (presentationSettings.SessionSettings.UseFeedback)
                                fb = pollAnswer.Feedback;                            
                            
                            Base.SendDataAnswerData(pollAnswer.RemoteID, pollAnswer.ID, pollAnswer.Type, fb, pollAnswer.Answer);                            
                        }
                        else
                        {
                            if (parPresent != null)
                            {
                                Question parQuestion = parPresent.GetQuestion(pollQuestionNumber);
                                if (parQuestion != null)
                                    Base.SendDataAnswerData(e.Remote, pollQuestionNumber, parQuestion.Type, Shared.Feedback.NotGraded, string.Empty);//Q2
                                else
                                    Base.SendDataAnswerData(e.Remote, pollQuestionNumber, (QuestionType)pollQuestionType, Shared.Feedback.NotGraded, string.Empty);//Q2
                            }
                            else
                                Base.SendDataAnswerData(e.Remote, pollQuestionNumber, (QuestionType)pollQuestionType, Shared.Feedback.NotGraded, string.Empty);//Q2                            
                        }
                    }
                }
                ///////////////////////////////////Q2//////////// Start ///////////////////////////////////
                else if (e.Type == RemoteEventType.DataLongAnswerDataRequest)
                {
                    // Long-answer lookup. The payload adds a third byte, a time stamp, which is
                    // echoed in the reply when a stored answer is found.
                    int remote1 = e.Remote;

                    byte[] recvdData = new byte[3];
                    recvdData = e.Value as byte[];

                    int pollQuestionNumber = recvdData[0];
                    int pollQuestionType = recvdData[1];
                    byte timeStamp = recvdData[2];


                    TestFeedback fb = TestFeedback.None;

                    Participant parPoll = Student_Class.FindParticipantByRemoteID(remote1);

                    //GiveLastAnswer
                    //GiveAnswerN - send answer for the specified question # (zero based)

                    IPresentation parPres = CurrentPresentation;
                    if (parPoll != null)
                    {
                        if (presentationSettings.SessionSettings.PresentationType == PresentationType.MultipleSelfPaced)
                        {
                            parPres = FindPresentation(parPoll.TestNumber);
                        }
                    }


                    // Long-answer replies can only go through hidBase; if no base has been
                    // captured, the request gets no reply.
                    if (hidBase != null)
                    {
                        ParticipantAnswer LongPollAnswer = Student_Class.GetParticipantAnswer(remote1, pollQuestionNumber, parPres);

                        if (LongPollAnswer != null)
                        {
                            // The stored Feedback is converted to TestFeedback. It stays None when
                            // UseFeedback is off.
                            if (presentationSettings.SessionSettings.UseFeedback)
                                fb = ActionPoint.FeedbackToTestFeedback(LongPollAnswer.Feedback);

                            hidBase.SendDataLongAnswerData(LongPollAnswer.RemoteID, LongPollAnswer.ID, LongPollAnswer.Type, fb, LongPollAnswer.Answer, timeStamp);
                        }
                        else
                        {
                            // With no stored answer, the reply carries the question's type and
                            // Received, and no time stamp is passed.
                            Question question = parPres.GetQuestion(pollQuestionNumber);
                            hidBase.SendDataLongAnswerData(e.Remote, pollQuestionNumber, question.Type, TestFeedback.Received, string.Empty);
                        }
                    }
                }

                else if (e.Type == RemoteEventType.DataQuestionTextInfoRequest)
                {
                    short _remote = e.Remote;

                    // e.Value is a boxed byte holding the question ID. It must be unboxed as byte
                    // before widening to int, because a boxed byte cannot be cast straight to int.
                    int _applyQuestionID = (int)(byte)e.Value;

                    Participant parPoll = Student_Class.FindParticipantByRemoteID(_remote);

                    IPresentation parPres = CurrentPresentation;
                    if (parPoll != null)
                    {
                        if (presentationSettings.SessionSettings.PresentationType == PresentationType.MultipleSelfPaced)
                        {
                            parPres = FindPresentation(parPoll.TestNumber);
                        }
                    }

                    if (hidBase != null)
                    {
                        TextType _TextType = TextType.None;
                        int _numLines = 0;

                        // GetQuestionTextInfo returns a line count and fills _numLines and
                        // _TextType through ref. All three go back to the remote through hidBase.
                        int _LineCnt = GetQuestionTextInfo(parPres, _applyQuestionID, ref _numLines, ref _TextType);

                        hidBase.SendDataQuestionTextInfo(_remote, _applyQuestionID, _LineCnt, _numLines, _TextType);
                    }
                }
                else if (e.Type == RemoteEventType.DataQuestionTextDataRequest)
                {
                    short _remote = e.Remote;

                    byte[] recvdData = new byte[3];
                    recvdData = e.Value as byte[];


                    // The three payload bytes are the question ID, the text type and an index. The
                    // index does not take part in choosing the text; it is only echoed back with
                    // it.
                    int _applyQuestionID = recvdData[0];
                    TextType _textType = (TextType)recvdData[1];
                    byte _index = recvdData[2];

                    Participant parPoll = Student_Class.FindParticipantByRemoteID(_remote);

                    IPresentation parPres = CurrentPresentation;
                    if (parPoll != null)
                    {
                        if (presentationSettings.SessionSettings.PresentationType == PresentationType.MultipleSelfPaced)
                        {
                            parPres = FindPresentation(parPoll.TestNumber);
                        }
                    }
                    if (hidBase != null)
                    {
                        string sText = string.Empty;

                        sText = GetQuestionTextData(parPres, _applyQuestionID, _textType);

                        hidBase.SendDataQuestionTextData(_remote, _applyQuestionID, sText, _textType, _index);
                    }                        
                }
                //////////Q2 ///////////////////////////////// End ////////////////////////////////////////
                else if (e.Type == RemoteEventType.Test)
                {
                    // Self-paced test traffic arrives as TestEventArgs; any other payload is
                    // ignored.
                    TestEventArgs args = e.Value as TestEventArgs;
                    if (args != null)
                    {
                        IPresentation _presentation = null;
                        // A nonzero TestNumber names a network test, looked up by number. Zero
                        // means the test is chosen by ActivityID, which counts from 1, so
                        // ActivityID 1 selects presentations[0].
                        if (args.TestNumber != 0)   // network
                            _presentation = FindPresentation(args.TestNumber);
                        else
                            _presentation = presentations[args.ActivityID - 1];

                        if (_presentation == null)
                        {
                            // NO Information Requested if it's not found                            
                            Base.TestModeInfoRequest(e.Remote, args.TestNumber, 0, TestStatus.None, 0, 0);
                            return;
                        }

                        bool bIsRemoteControl = false; // by default treat all remotes in test mode as non remote control
                        if (remoteTypes.ContainsKey(e.Remote) && remoteTypes[e.Remote])
                            bIsRemoteControl = true;  

                        // index is the presentation's position among the loaded presentations. It
                        // is sent as a byte in each test reply.
                        int index = GetPresentationIndex(_presentation);
                        if (args.Type == TestEventType.InfoRequest)
                        {
                            TestType configuration = TestType.SurveyMode; // initial informational setting all clients expect
                            // AllowMultipleAnswers follows AllowChangedAnswers.
                            // AllowSkippedQuestions is added only when the advanced setting is on
                            // and the session is self-paced.
                            if (presentationSettings.SessionSettings.AllowChangedAnswers) configuration |= TestType.AllowMultipleAnswers;
                            if (presentationSettings.AdvancedSettings.AllowSkippedQuestions && IsSelfPaced()) configuration |= TestType.AllowSkippedQuestions;
                            
                            // The reply reports Started and the total question count cast to
                            // short. Listeners then get the event here, and get it again from the
                            // TestNumber update at the end of this branch.
                            Base.TestModeInfoRequest(e.Remote, args.TestNumber, (byte)index, TestStatus.Started, (short)_presentation.GetTotalQuestions(), configuration);                            

                            OnRemoteEvent(e);
                        }
                        else if (args.Type == TestEventType.QuestionRequest) // question pack requested
                        {                            
                            // The question types for the range that starts at StartNumber and
                            // covers NumQuestions are sent back. This reply carries ActivityID
                            // where the others carry the presentation index.
                            ArrayList types = _presentation.GetQuestionTypes(((TestModeQuestionResponse)args.Value).StartNumber, ((TestModeQuestionResponse)args.Value).NumQuestions);
                            Base.TestModeQuestionRequest(e.Remote, args.TestNumber, (byte)args.ActivityID, TestStatus.Started, (short)((TestModeQuestionResponse)args.Value).NumQuestions, (short)((TestModeQuestionResponse)args.Value).StartNumber, types);
                        }
                        else if (args.Type == TestEventType.AnswerData) // answer submitted
                        {                            
                            // An answer is looked up against the selected test by question number.
                            // An unknown number is answered with Invalid and nothing is recorded.
                            TestModeAnswerResponse response = args.Value as TestModeAnswerResponse;

                            Question current = _presentation.GetQuestion((int)response.QuestionNumber);
                            if (current != null)
                            {
                                // Q2 remotes get the same comma stripping and PrepareQ2Answer
                                // check as live questions. An invalid answer, or a changed answer
                                // when changes are not allowed, is refused with the last argument
                                // false. Resubmitting the identical answer passes.
                                if (bIsRemoteControl)
                                {                                    
                                    RemoteAnswer ra = new RemoteAnswer();
                                    ra.Answer = response.Answer;
                                    ra.Question = response.QuestionNumber;
                                    ra.Type = response.Type;
                                    if (ra.Type != QuestionType.ExtFillInAllAnswers
                                        && ra.Type != QuestionType.ExtFillInBlank 
                                        && ra.Type != QuestionType.FillInBlankMulti
                                        && ra.Type != QuestionType.LongAnswer
                                        && ra.Type != QuestionType.MarkupImage
                                        && ra.Type != QuestionType.Polling
                                        && ra.Type != QuestionType.ShortAnswerMulti
                                        && ra.Type != QuestionType.SpecificSequenceMulti) //Q2 Check for New Markup Image QuestionType to bypass.
                                        ra.Answer = ra.Answer.Replace(",", "");

                                    bool Q2Status = PrepareQ2Answer(current, ref ra);
                                    if (!Q2Status)
                                    {                                        
                                        Base.TestModeResponse(e.Remote, args.TestNumber, (byte)index, TestStatus.Started,  // if not a valid answer Q2AnswerString, send NOT ACCEPTED
                                            response.QuestionNumber, TestFeedback.Received, false ); 
                                        return;
                                    }

                                    // The rewritten Q2 text replaces response.Answer, so the
                                    // rewritten text is what gets compared, recorded and
                                    // forwarded.
                                    response.Answer = ra.Answer;

                                    ParticipantAnswer participantAnswer = Student_Class.GetParticipantAnswer(e.Remote, (int)response.QuestionNumber, _presentation);
                                    if (participantAnswer != null)
                                    {
                                        if (!presentationSettings.SessionSettings.AllowChangedAnswers && response.Answer != participantAnswer.Answer)
                                        {                                            
                                            Base.TestModeResponse(e.Remote, args.TestNumber, (byte)index, TestStatus.Started,  // if not a valid answer Q2AnswerString, send NOT ACCEPTED
                                            response.QuestionNumber, TestFeedback.Received, false ); 
                                            return;
                                        }                                        
                                    }
                                }

                                // Test answers are recorded without a spontaneous flag, take or
                                // time stamp.
                                Student_Class.RecordAnswer((int)response.QuestionNumber, e.Remote, response.Answer, presentationSettings.SessionSettings.AllowChangedAnswers);

                                //Q2 create feedback status
                                TestFeedback feedback = TestFeedback.Received;
                                if (presentationSettings.SessionSettings.UseFeedback && current.HasAnswer)
                                {
                                    int res = 0;
                                    bool ask = current.CheckAnswer(response.Answer, out res) == Lorvator.Data.Answers.AnswerStatus.Correct;
                                }

                                //Q2 to prompt Correctness.
                                bool ShowCorrect = false;
                                // ShowCorrect is set only for Q2 remotes, and only when the answer
                                // starts with a letter A through J and is not exactly "Y" or "N".
                                // "B" qualifies; "Y" and "7" do not.
                                if (!(response.Answer == "Y" || response.Answer == "N") && //filter out Q2 input strings
                                 (response.Answer.Length > 0 && response.Answer[0] >= 'A' && response.Answer[0] <= 'J'  ) )  //filter other optional QuestionTypes like MultiTest..
                                {
                                        if (bIsRemoteControl)
                                            ShowCorrect = true;                            
                                }

                                // Long answers go through hidBase with ActivityID reused as the
                                // time stamp byte. All other answers get TestModeResponse with the
                                // feedback and ShowCorrect.
                                if (response.IsLongAnswer && hidBase != null) //Q2
                                {
                                    byte _timeStamp = (byte)args.ActivityID;
                                    hidBase.TestModeLongAnswerFeedback(e.Remote, args.TestNumber, (byte)index, TestStatus.Started, response.QuestionNumber, _timeStamp, feedback);
                                }
                                else
                                    Base.TestModeResponse(e.Remote, args.TestNumber, (byte)index, TestStatus.Started, response.QuestionNumber, feedback, ShowCorrect);
                                

                                // Sleep(0) gives up the rest of the thread's time slice before the
                                // event is forwarded.
                                System.Threading.Thread.Sleep(0);

                                OnRemoteEvent(e);
                            }
                            else // question not accepted
                            {                                
                                Base.TestModeResponse(e.Remote, args.TestNumber, (byte)index, TestStatus.Started, response.QuestionNumber, TestFeedback.Invalid);
                                System.Diagnostics.Trace.WriteLine("Invalid Question Number ");
                                return;
                            }
                        }
                        else if (args.Type == TestEventType.Completed) // test complete
                        {
                            // The remote is added to completedTests once. From then on,
                            // GiveLastAnswer requests from it return the past-the-end question.
                            Trace.WriteLine("received remote " + e.RemoteSerial + " answer for test " + args.TestNumber + " activity " + args.ActivityID);
                            if (!completedTests.ContainsKey(e.Remote))
                            {
                                completedTests.Add(e.Remote, args.TestNumber);
                            }
                            // The score text gets " %" appended for non-Q2 remotes, and is
                            // replaced by "Done" when ShowSelfPacedScore is off. A score of "80"
                            // therefore becomes "80 %" or "Done".
                            string score = Student_Class.GetScore(_presentation, e.Remote);

                            if (!bIsRemoteControl) score += " %";

                            if (!presentationSettings.HardwareSettings.ShowSelfPacedScore)
                                score = "Done";

                            Trace.WriteLine("sending Q3 test complete for " + e.Remote);
                            Trace.WriteLine("sending remote " + e.RemoteSerial + " score");
                            // The completion reply carries ActivityID as a byte and the Q2 flag
                            // along with the score text.
                            Base.TestModeComplete(e.Remote, args.TestNumber, (byte)args.ActivityID, score, bIsRemoteControl);

                            // The completion is forwarded here only when AlternateProgress is on
                            // and the progress form exists.
                            if (presentationSettings.AdvancedSettings.AlternateProgress && ActionPoint.TestProgressForm != null)
                            {
                                OnRemoteEvent(e);                            
                            }
                        }

                        // Every test event that did not return early ends here. For a student
                        // remote, the participant's TestNumber is set from the test and
                        // args.TestNumber is normalized before forwarding, so ActivityID-based
                        // requests reach listeners with a real test number. Errors in this part
                        // are swallowed.
                        try
                        {
                            if (_presentation != null)
                            {
                                if (e.Remote != 0)
                                {
                                    Participant newPart = Student_Class.FindParticipantByRemoteID(e.Remote);
                                    if (newPart != null)
                                    {
                                        newPart.TestNumber = _presentation.TestNumber;
                                    
                                    }
                                    args.TestNumber = _presentation.TestNumber;
                                    e.Value = args;
                                    OnRemoteEvent(e);
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                        }                        
                    }
                }
                else if (e.Type == RemoteEventType.Help)
                {
                    // HelpRemotes is locked with Monitor while it is changed and snapshotted. The
                    // snapshot is sent to the base only after the lock is released.
                    System.Threading.Monitor.Enter(HelpRemotes);
                    short[] remotes;
                    try
                    {
                    // The value is converted to int and then to RemoteHelp. The two clear-one
                    // states drop this remote, the two clear-all states drop everyone, and any
                    // other value registers a help request.
                    RemoteHelp helpState = (RemoteHelp)Convert.ToInt32(e.Value);
                    if (helpState == RemoteHelp.RemoteClearHelp || helpState == RemoteHelp.SoftwareClearHelp)
                    {
                        // The remote is removed even if no participant is found. Collaboration and
                        // vpm are told only when the participant was marked as requesting help.
                        HelpRemotes.Remove(e.Remote);

                        Participant p = Student_Class.FindParticipantByRemoteID(e.Remote);
                        if (p != null && p.RequestingHelp)
                        {
                            if (vpm != null)
                                vpm.ClearHelpRequest(p);

                            this.SendCollaborationEvent(CollaborationCommand.ClearHelp, p.RemoteID);
                            p.RequestingHelp = false;
                        }
                    }
                    else if (helpState == RemoteHelp.SoftwareClearAll ||
                        helpState == RemoteHelp.InstructorClearAll)
                    {
                        // remote 0 will clear everything
                        short[] keys = this.GetHelpRemoteIDs();
                        // The keys are read before Clear, so collaboration and each participant
                        // can still be told which requests ended. vpm gets null, meaning all of
                        // them.
                        HelpRemotes.Clear();

                        this.SendCollaborationEvent(CollaborationCommand.ClearHelp, keys);

                        if (vpm != null)
                            vpm.ClearHelpRequest(null);
                        foreach (short remote in keys)
                        {
                            Participant p = Student_Class.FindParticipantByRemoteID(remote);
                            if (p != null)
                            {
                                p.RequestingHelp = false;
                            }                            
                        }                        
                    }
                    else
                    {
                        // A leading "~" is dropped from the display name, so "~Ann" becomes "Ann".
                        // A remote already in the list keeps its first entry and name.
                        string name = Student_Class.GetParticipantName(e.Remote);

                        if (name.StartsWith("~"))
                            name = name.Substring(1, name.Length - 1);

                        if (!HelpRemotes.ContainsKey(e.Remote))
                        {
                            HelpRemotes.Add(e.Remote, name);

                            Participant p = Student_Class.FindParticipantByRemoteID(e.Remote);
                            if (p != null)
                            {
                                p.RequestingHelp = true;
                            }
                        }
                    }

                    remotes = GetHelpRemoteIDs();
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(HelpRemotes);
                    }
                    // The base always receives the whole current help list, not only the change
                    // that triggered it.
                    Base.SendDataHelpUpdate(ref remotes);

                    // sent the remote event if we are in remote module
                    // update the help indicator in remote module to alert to change in help
                    if (IsSelfPaced())
                    {
                        OnRemoteEvent(e);
                    }
                }
                else if (e.Type == RemoteEventType.Instructor && 
                    (presentationSettings.SessionSettings.PresentationType == PresentationType.Normal ||
                     presentationSettings.SessionSettings.PresentationType == PresentationType.Spontaneous))
                {
                    // Instructor keys are handled only in Normal and Spontaneous presentations; in
                    // other presentation types an instructor key does nothing here.
                    InstructorCommand command = e.Value as InstructorCommand;
                    if (command == null) return;

                    System.Diagnostics.Trace.WriteLine("KeyPress: " + command.KeyPress.ToString());
                    
                    // While WizTeach runs and the Flash graph is hidden, the key is also written
                    // to the WizTeach XML.
                    if (IsWizTeachRunning() && !Lorvator.Flash.ExternalInterface.FlashStatic.IsFlashGraphVisible)
                    {
                        string _name = WriteXMLforWizTeach("InstructorRemote", "KeyPress", command.KeyPress.ToString());
                    }

                    #region Remote Login Screen Processing
                    // While the login screen shows, it takes every instructor key: Q6A approves,
                    // any other key asks for confirmation, and nothing else runs.
                    if (presentationSettings.SessionSettings.ShowLoginScreen && loginScreen.Visible)
                    {
                        if (command.KeyPress == KeyPress.KeyQ6A)
                        {
                            loginScreen.ConfirmationApprove();
                        }
                        else
                        {
                            loginScreen.Confirmation();
                        }

                        return;
                    }
                    #endregion
                    #region Flash game and Flash graph
                    // With the graph hidden, keys go to Flash content or the Flash game. With it
                    // visible, keys are queued to the graph. Only the game-without-content path
                    // returns; every other path continues into the picking and navigation logic
                    // below.
                    if (!flashGraphController.IsFlashGraphVisible)
                    {
                        if (IsFlashContentLoaded)
                        {
                            #region Flash content loaded
                            if (IsFlashContentQuestionOpen)
                            {
                                // In Millionaire, any key first clears a pending final-scores
                                // confirmation. While a special pick is armed, Key4 instead starts
                                // a confirmation and shows the special list with 2 items.
                                if (flashGameController.IsFlashGameOn && flashGameController.IsFlashGameVisible)
                                {
                                    if (presentationSettings.GameSettings.GameTitle == "Millionaire")
                                    {
                                        if (bFinalScoresConfirmation)
                                            bFinalScoresConfirmation = false;

                                        if (bPickSpecial)
                                        {
                                            if (command.KeyPress == KeyPress.Key4)
                                            {
                                                bFinalScoresConfirmation = true;
                                                hidBase.MenuShowList(ListType.SpecialModeList, 2);
                                            }
                                        }
                                    }

                                    // Graph refreshes the screenshot from the current question and
                                    // then shows the graph. Every other key goes to Flash content
                                    // as an instructor-remote message.
                                    switch (command.KeyPress)
                                    {
                                        case KeyPress.Graph:
                                            {
                                                if (!flashGraphController.IsFlashGraphVisible)
                                                    UpdateFlashGraphScreenShot(CurrentQuestion.Image, CurrentQuestion);
                                                ShowFlashGraph();
                                                break;
                                            }
                                        default:
                                            {
                                                KeyPress keyPress = command.KeyPress;

                                                //call flash content instructor remote, one can be overwritten
                                                Flash.ExternalInterface.FlashInstructorRemote instructorRemote = new Flash.ExternalInterface.FlashInstructorRemote();
                                                instructorRemote.KeyPress = keyPress.ToString();
                                                OnFlashContentInstructorRemote(instructorRemote.ToString());
                                                break;
                                            }
                                    }
                                }
                                else
                                {
                                    // Without a visible game, Graph shows the graph without taking
                                    // a new screenshot.
                                    switch (command.KeyPress)
                                    {
                                        case KeyPress.Graph:
                                            {
                                                ShowFlashGraph();
                                                break;
                                            }
                                        default:
                                            {
                                                KeyPress keyPress = command.KeyPress;

                                                //call flash content instructor remote, one can be overwritten
                                                Flash.ExternalInterface.FlashInstructorRemote instructorRemote = new Flash.ExternalInterface.FlashInstructorRemote();
                                                instructorRemote.KeyPress = keyPress.ToString();
                                                OnFlashContentInstructorRemote(instructorRemote.ToString());
                                                break;
                                            }
                                    }
                                }
                            }
                            else
                            {
                                // With no Flash content question open, every key goes to the Flash
                                // content.
                                KeyPress keyPress = command.KeyPress;

                                //call flash content instructor remote, one can be overwritten
                                Flash.ExternalInterface.FlashInstructorRemote instructorRemote = new Flash.ExternalInterface.FlashInstructorRemote();
                                instructorRemote.KeyPress = keyPress.ToString();
                                OnFlashContentInstructorRemote(instructorRemote.ToString());
                            }
                            #endregion
                        }
                        else if (flashGameController.IsFlashGameOn && flashGameController.IsFlashGameVisible)
                        {
                            #region flash game on, not is flash content
                            // This is a game without Flash content. In Millionaire, Key4 toggles
                            // the final-scores confirmation and opens the 2-item special list when
                            // it turns on.
                            switch (command.KeyPress)
                            {
                                case KeyPress.Key4:
                                    {
                                        if (presentationSettings.GameSettings.GameTitle == "Millionaire")
                                        {
                                            if (!bFinalScoresConfirmation)
                                            {
                                                bFinalScoresConfirmation = true;
                                                hidBase.MenuShowList(ListType.SpecialModeList, 2);
                                            }
                                            else
                                            {
                                                bFinalScoresConfirmation = false;
                                            }
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }

                            // Keys are rewritten by menu state. In the exit menu, Key1 becomes
                            // KeyClear and closes the menu. During confirmation, Key1 becomes
                            // Erase and opens the exit menu, while Key2 becomes Gate, ends the
                            // confirmation and shows the 6-item list. The game receives the
                            // rewritten key.
                            if (bExitGameMenu)
                            {
                                if (command.KeyPress == KeyPress.Key1)
                                {
                                    command.KeyPress = KeyPress.KeyClear;
                                    bExitGameMenu = false;
                                }
                            }
                            else if (bFinalScoresConfirmation)
                            {
                                if (command.KeyPress == KeyPress.Key1)
                                {
                                    command.KeyPress = KeyPress.Erase;
                                    bExitGameMenu = true;
                                    hidBase.MenuShowList(ListType.SpecialModeList, 2);
                                }
                                else if (command.KeyPress == KeyPress.Key2)
                                {
                                    command.KeyPress = KeyPress.Gate;
                                    bFinalScoresConfirmation = false;
                                    hidBase.MenuShowList(ListType.SpecialModeList, 6);
                                }
                            }

                            switch (command.KeyPress)
                            {
                                case KeyPress.Graph:
                                    {
                                        if (!flashGraphController.IsFlashGraphVisible)
                                            UpdateFlashGraphScreenShot(CurrentQuestion.Image, CurrentQuestion);
                                        ShowFlashGraph();
                                        break;
                                    }
                                default:
                                    {
                                        // Key7 is withheld from the FastTrack and MissionToMars
                                        // games and forwarded to all others, like every key except
                                        // Graph.
                                        if (command.KeyPress != KeyPress.Key7 || (presentationSettings.GameSettings.GameTitle != "FastTrack" && presentationSettings.GameSettings.GameTitle != "MissionToMars"))
                                        {
                                            KeyPress keyPress = command.KeyPress;
                                            
                                            //call flash instructor remote, one can be overwritten
                                            Flash.ExternalInterface.FlashInstructorRemote instructorRemote = new Flash.ExternalInterface.FlashInstructorRemote();
                                            instructorRemote.KeyPress = keyPress.ToString();
                                            flashGameController.FlashGameSendInstructorRemote(instructorRemote.ToString());
                                        }
                                        break;
                                    }
                            }
                            #endregion
                            // Game keys never reach the picking and navigation logic.
                            return;
                        }
                    }
                    else //flashGraphController.IsFlashGraphVisible
                    {
                        // With the graph visible, every key is queued for the graph first. Graph
                        // is also handled when content has a question open. Without content, Q6A
                        // toggles the correct-answer display on the parent's thread.
                        Flash.ExternalInterface.FlashInstructorRemote instructorRemote = new Flash.ExternalInterface.FlashInstructorRemote();
                        instructorRemote.KeyPress = command.KeyPress.ToString();
                        flashGraphController.AddQueueFlashGraphData(instructorRemote.ToString());

                        if (IsFlashContentLoaded)
                        {
                            if (IsFlashContentQuestionOpen)
                            {
                                switch (command.KeyPress)
                                {
                                    case KeyPress.Graph:
                                        {
                                            if (!flashGraphController.IsFlashGraphVisible)
                                                UpdateFlashGraphScreenShot(CurrentQuestion.Image, CurrentQuestion);
                                            ShowFlashGraph();
                                            break;
                                        }
                                }
                            }
                        }
                        else
                        {
                            switch (command.KeyPress)
                            {
                                case KeyPress.KeyQ6A:
                                    parent.Invoke(new Action(delegate()
                                    {
                                        flashGraphController.ToggleShowCorrectAnswer();
                                    }));
                                    break;
                            }
                        }
                    }
                    #endregion

                    #region PT Picking/Responding States
                    // Every key that gets this far is announced as an InstructorCommand
                    // presentation event before the pick states are checked. PPEventArgs is a
                    // separate args object used only by Key8.
                    PresentationEventArgs PPEventArgs = new PresentationEventArgs();
                    PresentationEventArgs args = new PresentationEventArgs();
                    args.Command = PresentationCommand.InstructorCommand;
                    args.Value = command.KeyPress;

                    OnPresentationEvent(args);
                    // A special pick lasts for one key. Key1 to Key5 pick with that number for the
                    // current question. Key6 switches to picking a specific participant from a
                    // list sized to the participant count, or clears the list when there are none.
                    // Any other key cancels.
                    if (bPickSpecial)
                    {                                                
                        bPickSpecial = false;
                        switch (command.KeyPress)
                        {
                            case KeyPress.Key1:
                                PickStudent(1, CurrentQuestion);
                                break;
                            case KeyPress.Key2:
                                PickStudent(2, CurrentQuestion);
                                break;
                            case KeyPress.Key3:
                                PickStudent(3, CurrentQuestion);
                                break;
                            case KeyPress.Key4:
                                PickStudent(4, CurrentQuestion);
                                break;
                            case KeyPress.Key5:
                                PickStudent(5, CurrentQuestion);
                                break;
                            case KeyPress.Key6:
                                bPickSpecific = true;
                                if (Student_Class.Participants.Count > 0)
                                    Base.MenuShowList(ListType.GenericList, Student_Class.Participants.Count, false);
                                else
                                    Base.MenuClearList();
                                break;
                            default:
                                break;
                        }
                        
                    }
                    else if (bPickSpecific)
                    {
                        // Both pick states end on this key whether or not a participant is found.
                        bPickSpecific = false;
                        bPickSpecial = false;
                        Base.MenuClearList();
                        int pickPart = 0;
                        // Key0 maps to slot 9. Other keys map by subtracting 49 from their numeric
                        // value.
                        if (command.KeyPress == KeyPress.Key0) pickPart = 9; else pickPart = (int)command.KeyPress - 49;
                        
                        // The slot is offset by the ten-item page holding the last list item
                        // shown, using integer division. lastPickSpecificID 23 gives (23-1)/10*10
                        // = 20, so slot 2 picks Participants[22]. Slots outside the list pick
                        // nobody.
                        int curPage = (lastPickSpecificID - 1) / 10 * 10;

                        pickPart += curPage;
                        if (pickPart >= 0 && pickPart < Student_Class.Participants.Count)
                        {
                            Participant p = Student_Class.Participants[pickPart];
                            PickStudent(p.RemoteID);
                        }
                    }
                    else
                    {
                        #endregion
                        // Navigation keys first clear markup and the pick form. A key from an
                        // instructor that is not the computer instructor only flashes that remote.
                        switch (command.KeyPress)
                        {
                            case KeyPress.Graph:
                                {
                                    ClearPickForm();                                    
                                    // Graph shows the chart only while the presentation is
                                    // running.
                                    if (running)
                                    {
                                        if (!flashGraphController.IsFlashGraphVisible)
                                            UpdateFlashGraphScreenShot(CurrentQuestion.Image, CurrentQuestion);
                                        ShowFlashGraph();
                                    }
                                    break;
                                }

                            case KeyPress.CtrlChart:
                                {
                                    ClearMarkup();
                                    ClearPickForm();

                                    if (!IsComputerInstructor())
                                    {
                                        Base.Flash(e.Remote);
                                        break;
                                    }
                                    // When the presentation is no longer running, this key ends
                                    // it: the end retry counter is set to its maximum and Exit is
                                    // called, with any exception ignored. While running, the key
                                    // does nothing when the Flash graph is visible.
                                    if (!running)
                                    {
                                        m_retryCountEnd = m_maxRetriesEnd;
                                        try
                                        {
                                            CurrentPresentation.Exit();
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else
                                    {                                        
                                        if (flashGraphController.IsFlashGraphVisible)
                                            break;

                                        if (command.KeyPress == KeyPress.KeyClear)
                                        {                                          
                                            isSpontaneousQuestion = false;
                                            CallPresentationNextQuestion();
                                        }
                                        else
                                        {
                                            CallPresentationNextSlide();
                                        }
                                    }
                                    break;
                                }

                            case KeyPress.CtrlPause:
                                {
                                    ClearMarkup();

                                    ClearPickForm();

                                    if (!IsComputerInstructor())
                                    {
                                        Base.Flash(e.Remote);
                                        break;
                                    }

                                    if (!running)
                                    {
                                        m_retryCountEnd = m_maxRetriesEnd;
                                        try
                                        {
                                            CurrentPresentation.Exit();
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else
                                    {
                                        if (flashGraphController.IsFlashGraphVisible)
                                            break;

                                        // CtrlPause holds the exam when a pause was requested. It
                                        // does nothing while an exit is pending. Otherwise it
                                        // refreshes the slide chart and then advances to the next
                                        // item.
                                        if (requestPause)
                                        {
                                            HoldExam();
                                            break;
                                        }
                                        else if (requestExit)
                                            break;
                                        else
                                        {
                                            RefreshSlideChart();
                                            CallPresentationNextItem();
                                        }
                                    }
                                    break;
                                }

                            case KeyPress.KeyLeft:
                                {
                                    ClearMarkup();
                                    ClearPickForm();

                                    if (!IsComputerInstructor())
                                    {
                                        Base.Flash(e.Remote);
                                        break;
                                    }
                                    // KeyLeft acts only while running and moves to the previous
                                    // slide; unlike the other navigation keys, it never ends the
                                    // presentation.
                                    if (running)
                                    {
                                        if (flashGraphController.IsFlashGraphVisible)
                                            break;

                                        if (command.KeyPress == KeyPress.KeyClear)
                                        {
                                            if (presentationSettings.AdvancedSettings.AllowPreviousSlide)
                                            {
                                                isSpontaneousQuestion = false;
                                                CallPresentationPreviousQuestion();
                                            }
                                        }
                                        else
                                        {
                                            CallPresentationPreviousSlide();
                                        }
                                    }
                                    break;
                                }

                            case KeyPress.KeyUp:
                                {
                                    ClearMarkup();
                                    ClearPickForm();

                                    if (!IsComputerInstructor())
                                    {
                                        Base.Flash(e.Remote);
                                        break;
                                    }
                                    if (!running)
                                    {
                                        m_retryCountEnd = m_maxRetriesEnd;
                                        try
                                        {
                                            CurrentPresentation.Exit();
                                        }
                                        catch {}
                                    }
                                    else
                                    {
                                        if (flashGraphController.IsFlashGraphVisible)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            // KeyUp and KeyDown advance to the next item unless an
                                            // exit is pending.
                                            if (!requestExit)
                                                CallPresentationNextItem();
                                        }
                                    }
                                    break;
                                }

                            case KeyPress.KeyDown:
                                {
                                    ClearMarkup();
                                    
                                    ClearPickForm();

                                    if (!IsComputerInstructor())
                                    {
                                        Base.Flash(e.Remote);
                                        break;
                                    }
                                    if (!running)
                                    {
                                        m_retryCountEnd = m_maxRetriesEnd;
                                        try
                                        {
                                            CurrentPresentation.Exit();
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        if (flashGraphController.IsFlashGraphVisible)
                                            break;

                                        if (!requestExit)
                                            CallPresentationNextItem();
                                    }
                                    break;
                                }

                            case KeyPress.KeyDot:
                                {
                                    ClearMarkup();
                                    // KeyDot calls the no-argument PickStudent, and only while
                                    // running.
                                    if (running)
                                    {
                                        PickStudent();
                                    }
                                    break;
                                }

                            case KeyPress.Key5:
                                {
                                    // With the graph hidden, Key5 closes the login screen with
                                    // DialogResult.OK on that screen's thread. Otherwise it
                                    // toggles the login help form, showing it only when it has an
                                    // image.
                                    if (!flashGraphController.IsFlashGraphVisible)
                                    {
                                        if (loginScreen != null && loginScreen.Visible)
                                        {
                                            loginScreen.DialogResult = DialogResult.OK;
                                            PresentationPlayer.GenericVoid del = new PresentationPlayer.GenericVoid(loginScreen.Close);
                                            loginScreen.Invoke(del);
                                        }
                                        else if (loginHelpForm != null)
                                        {
                                            if (loginHelpForm.Visible)
                                            {
                                                PresentationPlayer.GenericVoid del = new PresentationPlayer.GenericVoid(loginHelpForm.Hide);
                                                loginHelpForm.Invoke(del);
                                            }
                                            else if (loginHelpForm.HasImage)
                                            {
                                                PresentationPlayer.GenericVoid del = new PresentationPlayer.GenericVoid(loginHelpForm.Show);
                                                loginHelpForm.Invoke(del);
                                            }
                                        }
                                    }
                                    break;
                                }

                            case KeyPress.Key7:
                                {
                                    ClearMarkup();
                                    // In a running Game presentation, Key7 shows a hidden game on
                                    // the parent's thread. If the game is off or already showing,
                                    // the key is rewritten to KeyClear and the handler runs again
                                    // with the same event, so KeyClear passes through the whole
                                    // instructor path.
                                    if (running && presentationSettings.SessionSettings.PresentationType == PresentationType.Game) //for mixed game
                                    {
                                        if (flashGameController.IsFlashGameOn && !flashGameController.IsFlashGameVisible)
                                        {
                                            PresentationPlayer.GenericVoid del = new PresentationPlayer.GenericVoid(ShowFlashGame);
                                            parent.Invoke(del);
                                        }
                                        else //back to question
                                        {
                                            command.KeyPress = KeyPress.KeyClear; //is up
                                            this.RemoteBase_RemoteEvent(sender, e);
                                        }
                                    }
                                    break;
                                }

                            case KeyPress.Key8:
                                {                                    
                                    if (running)
                                    {
                                        if (!flashGraphController.IsFlashGraphVisible)
                                        {
                                            // Key8 asks for the instructor status through a
                                            // presentation event, only while running with the
                                            // graph hidden.
                                            PPEventArgs.Command = PresentationCommand.RequestInstructorStatus;
                                            OnPresentationEvent(PPEventArgs);
                                        }
                                    }
                                    break;
                                }

                            case KeyPress.Key9:
                                {
                                    // Key9 toggles start and stop by passing the opposite of
                                    // IsPosing.
                                    ProcessStartStopToggle(!IsPosing);
                                    break;
                                }

                            case KeyPress.Gate:
                                {
                                    break;
                                }

                            case KeyPress.CL2:
                                {
                                    PresentationEventArgs gEventArgs = new PresentationEventArgs();
                                    gEventArgs.Command = PresentationCommand.HideMarkup;
                                    OnPresentationEvent(gEventArgs);
                                    break;
                                }

                            case KeyPress.Min:
                                break;
                            case KeyPress.Max:
                                break;
                            case KeyPress.KeySpace:
                                {
                                    RefreshSlideChart();
                                    break;
                                }

                            case KeyPress.KeyQ6MenuOption9: //active / idle remotes toggle on toolbar
                                break;

                            case KeyPress.KeyQ6MenuOption10: //manual selection w/password
                                {
                                    // Menu option 10 shows the special list with 6 items and arms
                                    // the one-key special pick handled above.
                                    Base.MenuShowList(ListType.SpecialModeList, 6);
                                    bPickSpecial = true;
                                    break;
                                }

                            case KeyPress.Exit:
                                {
                                    break;
                                }

                            default:
                                break;
                        }
                    }

                }
                else if (e.Type == RemoteEventType.DataNameRequest)
                {
                    // A name is returned only while the remote is in the help list; otherwise an
                    // empty string is sent.
                    string ret = string.Empty;
                    if (HelpRemotes.ContainsKey(e.Remote))
                        ret = HelpRemotes[e.Remote].ToString();
                    Base.SendDataParticipantName(e.Remote, ret);
                }
                else if (e.Type == RemoteEventType.DataHelpRequest)
                {
                    // The help list keys are copied into an array under the lock and sent after
                    // release. Requests from remotes 3 and 8 produce an array holding 3 and 8 in
                    // the dictionary's enumeration order.
                    System.Threading.Monitor.Enter(HelpRemotes);
                    short[] kp = new short[HelpRemotes.Count];
                    IDictionaryEnumerator ide = (IDictionaryEnumerator)HelpRemotes.GetEnumerator();
                    int j = 0;
                    while (ide.MoveNext())
                    {
                        kp[j] = Convert.ToInt16(ide.Key);
                        j++;
                    }
                    System.Threading.Monitor.Exit(HelpRemotes);
                    Base.SendDataHelpUpdate(ref kp);
                }
                else if (e.Type == RemoteEventType.DataChartRequest)
                {
                    // A private chart is sent only for a current non-information question, and
                    // only when ChartManager returns one. Otherwise a generic graph labelled "No
                    // Data" is sent.
                    if (CurrentQuestion != null && CurrentQuestion.Type != QuestionType.InformationSlide)
                    {
                        Lorvator.Remotes.RemoteGraph g = ActionPoint.ChartManager.GetPrivateChart();
                        if (g != null)
                            Base.SendDataGraph(g);
                    }
                    else
                    {
                        Lorvator.Remotes.RemoteGraph g = new Lorvator.Remotes.RemoteGraph();
                        g.Generic(1, 0, 0, 0, "No Data", "", 0);
                        Base.SendDataGraph(g);
                    }
                }
                else if (e.Type == RemoteEventType.VirtualKey) // key received from instructor unit in teaching
                {
                    // Virtual keys are handled by ProcessVirtualKey together with the sending
                    // base.
                    VirtualKeyPress vk = e.Value as VirtualKeyPress;
                    ProcessVirtualKey(vk, Base);
                }
                else if (e.Type == RemoteEventType.ChannelConflict)
                {
                    // The event fields are read into RXCount, HostSerialID and hostSession and
                    // only written to the trace.
                    int RXCount = e.Remote;
                    int HostSerialID = e.RemoteSerial;
                    int hostSession = Convert.ToInt32(e.Value);

                    System.Diagnostics.Trace.WriteLine("Host Found on same Channel!");
                    System.Diagnostics.Trace.Write(" *** RXCount: " + RXCount.ToString());
                    System.Diagnostics.Trace.Write(" *** HostID: " + HostSerialID.ToString());
                    System.Diagnostics.Trace.WriteLine(" *** Session: " + hostSession.ToString());

                    // A message box is shown only when the debug file tested here exists.
                    if (System.IO.File.Exists(@"C:\hostdebug.txt"))
                    {
                        MessageBox.Show("Host found on same channel");                        
                    }
                }
                else if (e.Type == RemoteEventType.TabletModeExit)
                {
                    // Leaving tablet mode returns the base to InControl.
                    Base.SetTabletMode(TabletMode.InControl, 0);
                    Trace.WriteLine("TabletModeExit -> Base.SetTabletMode(TabletMode.InControl,0)");
                }
                else if (e.Type == RemoteEventType.TabletRequestListInfo)
                {
                    byte[] recvdData = (byte[])e.Value;
                    // The first byte is the list type. The count comes from the participants while
                    // picking specifically, is 2 for the game's confirmation and exit menus, and
                    // otherwise comes from ListManager. There, the special list counts as empty
                    // unless the game window shows or a special pick is armed.
                    ListType type = (ListType)recvdData[0];                           //SofKey Label Type                    
                    int count = 0;
                    if (bPickSpecific)
                        count = Student_Class.Participants.Count;
                    else if ((bFinalScoresConfirmation || bExitGameMenu) && flashGameController.IsFlashGameOn && flashGameController.IsFlashGameVisible)
                        count = 2;
                    else
                    {
                        count = TabletProcessing.ListManager.GetListItemCount(type, CurrentQuestion);
                        if (type == ListType.SpecialModeList)
                        {
                            if (!FlashGameWindow.Visible && !bPickSpecial)
                                count = 0;
                        }
                    }
                    if (count == 0) count = -1; // set to -1 so it will go into the not loaded part of the cache
                    Base.MenuShowList(type, count, true);
                }
                else if (e.Type == RemoteEventType.TabletListItemSelected)
                {
                    // A non-action item opens its sub-list, sized to its node count. An action
                    // item runs its ActionItem. With nothing selected, 0xff clears the list and
                    // backs out one level, and any other value shows an empty list.
                    int where = Convert.ToInt32(e.Value);
                    
                    TabletListItem selectedItem = TabletProcessing.ListManager.SelectCurrentListItem(where);
                    if (selectedItem != null)
                    {
                        if (!selectedItem.IsAction)
                            Base.MenuShowList(TabletProcessing.ListManager.CurrentListType, selectedItem.Nodes.Count);
                        else
                        {
                            if (selectedItem.ActionItem != null)
                            {
                                PerformActionItem(selectedItem.ActionItem, Base);
                            }
                        }
                    }
                    else
                    {
                        if (where == 0xff)
                        {
                            Base.MenuClearList();

                            // Backing out steps from specific pick to special pick, or from
                            // special pick to none. Out of the final-scores confirmation it runs
                            // the menu-2 key handler; del.Invoke is a plain delegate call, so that
                            // handler runs on the current thread.
                            if (bPickSpecific)
                            {
                                bPickSpecific = false;
                                bPickSpecial = true;
                            }
                            else if (bPickSpecial)
                            {
                                bPickSpecial = false;
                            }
                            else if (bFinalScoresConfirmation)
                            {
                                PresentationPlayer.GenericVoid del = new PresentationPlayer.GenericVoid(PresentationForm.KeyPress_Menu2);
                                del.Invoke();
                                bFinalScoresConfirmation = false;
                            }
                        }
                        else
                            Base.MenuShowList(TabletProcessing.ListManager.CurrentListType, 0);
                    }
                }
                else if (e.Type == RemoteEventType.InstructorRequestExtendedListData)
                {
                    // The bytes are list type and position. Items come from the game list while
                    // the game window shows. Otherwise they come from the specific-pick list,
                    // which remembers the position for the Key0 to Key9 paging above, or from the
                    // special-pick list.
                    byte[] recvdData = (byte[])e.Value;
                    ListType type = (ListType)recvdData[0];                    
                    int where = recvdData[1];
                    int subItemIndicator = 0;

                    TabletListItem item = null;
                    if (FlashGameWindow.Visible)
                        item = TabletProcessing.ListManager.GetGameListItem(presentationSettings.GameSettings.GameTitle, where, bFinalScoresConfirmation, bExitGameMenu);
                    else
                    {
                        if (bPickSpecific)
                        {
                            item = TabletProcessing.ListManager.GetPickSpecificItem(where, Student_Class);
                            lastPickSpecificID = where;
                        }
                        else
                            item = TabletProcessing.ListManager.GetPickSpecialItem(where);
                    }

                    if (item != null)
                    {
                        if (item.Nodes.Count > 0)
                            subItemIndicator = item.ID;

                        if (item.IsAction)
                        {
                            // For action items the key label is a digit character. In specific
                            // pick it is the last digit of the ID, so ID 13 gives '3'. Otherwise
                            // it is the first character of the ID, so 12 gives '1', with the text
                            // "12. " plus the item text. The same character is sent both as a byte
                            // and as a char.
                            if(bPickSpecific)
                                Base.MenuSendExtendedItemData(where, (byte)(item.ID % 10).ToString()[0], (item.ID % 10).ToString()[0], true, item.Text);
                            else
                                Base.MenuSendExtendedItemData(where, (byte)item.ID.ToString()[0], item.ID.ToString()[0], true, item.ID.ToString() + ". " + item.Text);
                        }
                        else
                            Base.MenuSendExtendedItemData(where, (byte)0, ' ', FlashGameWindow.Visible, item.Text);
                    }
                    else
                        Base.MenuSendExtendedItemData(where, (byte)0, ' ', false, "No Item");                    
                }
                else if (e.Type == RemoteEventType.TabletRequestListData)
                {
                    byte[] recvdData = (byte[])e.Value;
                    ListType type = (ListType)recvdData[0];                    
                    int where = recvdData[1];

                    int subItemIndicator = 0;

                    // Action items send their ID and are marked as actions. Other items send their
                    // ID only when they have sub-items, and 0 otherwise. A missing item is sent as
                    // "No Item".
                    TabletListItem item = TabletProcessing.ListManager.GetListItem(type, where);
                    if (item != null)
                    {
                        if (item.Nodes.Count > 0)
                            subItemIndicator = item.ID;

                        if (item.IsAction)
                            Base.MenuSendItemData(where, item.ID, item.Text, true);
                        else
                            Base.MenuSendItemData(where, subItemIndicator, item.Text);
                    }
                    else
                        Base.MenuSendItemData(where, subItemIndicator, "No Item");           
                }
                else if (e.Type == RemoteEventType.TabletSoftKey)
                {
                    //RemoteSerial is RemoteData;
                    //RemoteValue is SoftKeyIndex;
                    if (presentationSettings.HardwareSettings.TabletAudioFeedback)
                    {
                        // With TabletAudioFeedback on, each soft key plays the click sound
                        // resource. SoundPlayer.Play returns without waiting for the sound to
                        // finish.
                        System.Media.SoundPlayer _SoundPlayer = new System.Media.SoundPlayer(Lorvator.ActionPoint.Properties.Resources.PLICK);
                        _SoundPlayer.Play();
                    }

                    // Volume soft keys set the mixer to the matching percentage. Then every soft
                    // key, volume keys included, goes to hot-key processing, or to the legacy
                    // handler when hot keys are not initialized.
                    int _softKeyIndex = Convert.ToInt32(e.Value);
                    switch ((DefaultSoftKeys)_softKeyIndex)
                    {
                        case DefaultSoftKeys.Volume0:
                            AudioMixerHelper.SetVolume(0);
                            break;
                        case DefaultSoftKeys.Volume20:
                            AudioMixerHelper.SetVolume(20);
                            break;
                        case DefaultSoftKeys.Volume40:
                            AudioMixerHelper.SetVolume(40);
                            break;
                        case DefaultSoftKeys.Volume60:
                            AudioMixerHelper.SetVolume(60);
                            break;
                        case DefaultSoftKeys.Volume80:
                            AudioMixerHelper.SetVolume(80);
                            break;
                        case DefaultSoftKeys.Volume100:
                            AudioMixerHelper.SetVolume(100);
                            break;
                    }

                    if (HotKeyManager.Initialized)
                        ProcessSoftKey(_softKeyIndex, Base);
                    else
                        ProcessLegacySoftKeys((DefaultSoftKeys)_softKeyIndex, Base);
                }
            }
            catch (Exception error)
            {
                // An exception from any branch above is traced with its inner exception and stack,
                // then shown to the user with the error 2140 prefix. The remote gets no reply for
                // that event.
                string s = "Error 2140: " + error.ToString();
                System.Diagnostics.Trace.WriteLine(s);
                if (error.InnerException != null)
                    System.Diagnostics.Trace.WriteLine(error.InnerException.ToString());
                System.Diagnostics.Trace.WriteLine(error.StackTrace);
                MessageBox.Show(s);
            }
        }


        #endregion //Remote Events
    }

    #endregion //Event Args
}

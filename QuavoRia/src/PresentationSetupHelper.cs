/*
 * Builds lists of online classes and courses for presentation setup and turns a chosen online
 * class into a participant list. Class lookups log in through APOWSManager when needed, connect a
 * VirtualPresentationManager and cache the groups it returns. Course lookups authenticate a PPT
 * import context and cache its result. The later lookups read these caches, so GetOnlineClasses
 * runs before CreateOnlineParticipantListForOnlineID, and GetOnlineCourses before
 * GetPPTImportAccountCourseForOnlineID.
 */
using Interact.WebServices;
using Interact.WebServices.APOWS;
using Interact.WebServices.REST.PelleToAPI;
using Lorvator.ActionPoint;
using Lorvator.ActionPoint.QVRService;
using Lorvator.ActionPoint.VirtualRemote;
using Lorvator.Data;
using Lorvator.Utility;
using Helpers = Interact.WebServices.Helpers;
using Participant = Lorvator.Data.Participant;
using Group = Lorvator.ActionPoint.QVRService.Group;
using System;
using System.Collections.Generic;

namespace QuavoRia
{
    /// <summary>
    /// Pairs a display name with the integer online ID of one class or course entry shown to the
    /// caller.
    /// </summary>
    public class PelleToEntityVO
    {
        private string name;
        private int onlineID;

        public PelleToEntityVO(string name, int id)
        {
            Name = name;
            OnlineID = id;
        }

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        public int OnlineID
        {
            get
            {
                return onlineID;
            }

            set
            {
                onlineID = value;
            }
        }
    }

    public class PresentationSetupHelper
    {
        /// <summary>
        /// Created on the first authenticated class lookup and reused after that.
        /// </summary>
        VirtualPresentationManager vpm;
        public OnlineAccount userInfo;
        /// <summary>
        /// Set by GetOnlineClasses and read by FillOnlineClassesList and
        /// GetQVRServiceGroupForOnlineID.
        /// </summary>
        List<Group> groups;
        /// <summary>
        /// Replaced only after PPTImportAuthenticate succeeds, so a failed call leaves the previous
        /// result in place.
        /// </summary>
        private PptImportAuthenticateResult courseData;


        /// <summary>
        /// Returns a new list each call. If authentication still fails, groups is not refreshed.
        /// The list is filled only when online user information exists, and it stays empty
        /// otherwise.
        /// </summary>
        public List<PelleToEntityVO> GetOnlineClasses()
        {
            var onlineClasses = new List<PelleToEntityVO>();
            if (!APOWSManager.IsAuthenticated)
                AttemptLogin();
            if (APOWSManager.IsAuthenticated)
            {
                if (vpm == null)
                    vpm = new VirtualPresentationManager();
                var username = APOWSManager.OnlineUsername;
                var password = APOWSManager.OnlinePassword;
                // The "B" format writes the GUID in braces, which is the form passed to Connect.
                var districtID = APOWSManager.DistrictID.ToString("B");
                groups = vpm.Connect(username, password, districtID);
            }           

            if (null != APOWSManager.OnlineUserInformation)
            {
                FillOnlineClassesList(onlineClasses);
                userInfo = APOWSManager.OnlineUserInformation.AccountInformation;
            }
            
            return onlineClasses;
        }

        /// <summary>
        /// Does nothing when either stored credential is missing. The district ID is sent only when
        /// district info is known and is null otherwise.
        /// </summary>
        private void AttemptLogin()
        {
            if (string.IsNullOrEmpty(GlobalDataManager.OnlineUsername) || string.IsNullOrEmpty(GlobalDataManager.OnlinePassword))
                return;

            Guid? districtID = null;
            if (GlobalDataManager.HasDistrictInfo)
                districtID = GlobalDataManager.DistrictOnlineID;

            Helpers.AuthenticateUser(GlobalDataManager.OnlineUsername, GlobalDataManager.OnlinePassword, districtID);
        }

        private void FillOnlineClassesList(List<PelleToEntityVO> onlineClasses)
        {
            onlineClasses.Clear();
            if (null != groups)
            {
                if (groups.Count > 0 || !ActionPoint.IsConnect())
                {
                    foreach (Group group in groups)
                    {
                        // Only Class-type groups become entries, and each entry's ID is the
                        // group's integer ID.
                        if (group.Type == GroupTypes.Class)
                        {
                            onlineClasses.Add(new PelleToEntityVO(group.Name, group.ID.Value));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no cached group matches. Both ClassID and OnlineClassID get the group
        /// ID as a string, and the teacher fields come from the logged-in account.
        /// </summary>
        public ParticipantList CreateOnlineParticipantListForOnlineID(string onlineClassID)
        {
            Group onlineClass = GetQVRServiceGroupForOnlineID(onlineClassID);
            if(onlineClass == null)
                return null;
            int counter = 1;
            ParticipantList list = new ParticipantList();
            list.AutoUpload = true;
            list.ClassName = onlineClass.Name;
            list.ClassID = onlineClass.ID.ToString();
            list.OnlineClassID = onlineClass.ID.ToString();
            if (APOWSManager.OnlineUserInformation.AccountInformation.OnlineID != null)
            {
                // Stored both as TeacherID and as the OnlineTeacherID property, in braced GUID
                // form.
                list.TeacherID = APOWSManager.OnlineUserInformation.AccountInformation.OnlineID.Value.ToString("B");
                list.SetProperty("OnlineTeacherID", list.TeacherID);
            }
            list.TeacherName = APOWSManager.OnlineUserInformation.AccountInformation.FullName;
            // Falls back to "First Last" when the account has no full name.
            if (string.IsNullOrEmpty(list.TeacherName))
            {
                list.TeacherName = string.Format("{0} {1}", APOWSManager.OnlineUserInformation.AccountInformation.FirstName, APOWSManager.OnlineUserInformation.AccountInformation.LastName);
            }
            foreach (AccountInformation ai in onlineClass.Members)
            {
                // AssignedID must be an integer string, because int.Parse throws otherwise.
                // Counter numbers participants 1, 2, 3 in member order.
                Participant p = list.CreateParticipant(int.Parse(ai.AssignedID), counter++, ai.FirstName, ai.LastName);
                if (null != ai.ID)
                    p.SetProperty("OnlineID", ai.ID.Value.ToString());
            }

            return list;
        }

        private Group GetQVRServiceGroupForOnlineID(string onlineClassID)
        {
            // Matches the string form of the group ID, so the ID 42 from a PelleToEntityVO matches
            // the argument "42".
            foreach (Group group in groups)
                if (group.ID.Value.ToString() == onlineClassID)
                    return group;
            
            return null;
        }

        /// <summary>
        /// Returns an empty list when login fails or the import authentication fails, and a filled
        /// list otherwise.
        /// </summary>
        public List<PelleToEntityVO> GetOnlineCourses()
        {
            var onlineCourses = new List<PelleToEntityVO>();
            if (!APOWSManager.IsAuthenticated)
            {
                AttemptLogin();
                if (!APOWSManager.IsAuthenticated)
                return onlineCourses;
            }

            int? districtID;
            bool isLink;
            // Converts the legacy district ID string into the nullable integer district ID that
            // the authenticate context needs.
            QtopiaWSManager.QTopiaWSMgr.GetIDFromLegacyID(APOWSManager.DistrictID.ToString(), out districtID, out isLink);
            AuthenticateContext authContext = new AuthenticateContext
            {
                Username = APOWSManager.OnlineUsername,
                Password = APOWSManager.OnlinePassword,
                DistrictId = districtID
            };
            PptImportAuthenticateResult context = null;
            if (!PelleToAPIWSManager.PelleToAPIWSMgr.PPTImportAuthenticate(authContext, out context))
            {
                return onlineCourses;
            }

            courseData = context;
            FillOnlineCourses(onlineCourses);
            return onlineCourses;
        }

        private void FillOnlineCourses(List<PelleToEntityVO> onlineCourses)
        {
            onlineCourses.Clear();
            if (courseData != null)
            {
                if (courseData.accountCourses != null)
                {                    
                    if (courseData.accountCourses.Count > 0 || !ActionPoint.IsConnect())
                    {
                        foreach (PptImportAccountCourses account in courseData.accountCourses)
                        {
                            onlineCourses.Add(new PelleToEntityVO(account.name, account.id));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches the cached course data linearly by comparing each course ID's string form with
        /// the argument, and returns null when none matches.
        /// </summary>
        public PptImportAccountCourses  GetPPTImportAccountCourseForOnlineID(string onlineCourseID)
        {
            foreach (PptImportAccountCourses account in courseData.accountCourses)
            {
                if (account.id.ToString() == onlineCourseID)
                {
                    return account;
                }
            }
            return null;
        }
    }
}

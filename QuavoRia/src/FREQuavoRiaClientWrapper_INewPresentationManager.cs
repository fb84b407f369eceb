/*
 * Gives the Flash side lookups of online classes and courses, each delegated to
 * presentationSetupHelper. Class and course lists are converted into an untyped pointer for
 * ActionScript, while the participant-list and import-course lookups return managed objects for a
 * given online id.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Lorvator.Data;
using Lorvator.Utility;
using Lorvator.Logging;
using Lorvator.Global;
using Lorvator.Collaboration;
using Lorvator.ActionPoint;
using Lorvator.Services.Client;
using Interact.WebServices.REST.PelleToAPI;
using Lorvator.IO;
using TordaLor.Courses;

namespace QuavoRia
{
    public partial class FREQuavoRiaClientWrapper
    {
        #region member variables
        #endregion

        #region private functions
        #endregion public functions
        /// <summary>
        /// Returns a raw pointer built from the helper's list, so the method is unsafe and callers
        /// receive an untyped void*.
        /// </summary>
        public unsafe void* GetOnlineClasses()
        {
            
            List<PelleToEntityVO> eList = presentationSetupHelper.GetOnlineClasses();
            return CreateArrayOfActionScriptPelleToEntityViewObjects(eList);
        }

        public ParticipantList CreateOnlineParticipantListForOnlineID(string onlineClassID)
        {
            // The online class id is passed through unchanged; the helper builds the participant
            // list.
            return presentationSetupHelper.CreateOnlineParticipantListForOnlineID(onlineClassID);
        }

        public unsafe void* GetOnlineCourses()
        {
            List<PelleToEntityVO> qList = presentationSetupHelper.GetOnlineCourses();
            return CreateArrayOfActionScriptPelleToEntityViewObjects(qList);
        }

        public PptImportAccountCourses GetPPTImportAccountCourseForOnlineID(string onlineCourseID)
        {
            return presentationSetupHelper.GetPPTImportAccountCourseForOnlineID(onlineCourseID);
        }
                
    }
}

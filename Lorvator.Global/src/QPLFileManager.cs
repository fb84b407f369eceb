using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using Interact.WebServices;
using Interact.WebServices.APOWS;

namespace Lorvator.Global
{
    /// <summary>
    /// The participant lists (.qpl) of the teacher: the files in IO.RemotesFolder and the classes
    /// of the signed-in account on ActionPoint Online.
    /// </summary>
    public class QPLFileManager
    {
        private static QPLFileManager instance;

        public static QPLFileManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new QPLFileManager();
                return instance;
            }
        }

        /// <summary>
        /// The .qpl files, described by their ClassDataSet attributes: ID is the ClassID, and a
        /// list tied to an online class (OnlineClassID) is online enabled.
        /// </summary>
        public List<QPLFile> GetFiles()
        {
            List<QPLFile> files = new List<QPLFile>();
            foreach (string path in Directory.GetFiles(Lorvator.IO.IO.RemotesFolder))
            {
                if (!string.Equals(Path.GetExtension(path), ".qpl", StringComparison.OrdinalIgnoreCase))
                    continue;
                XElement root = XDocument.Load(path).Root;
                string onlineClassID = (string)root.Attribute("OnlineClassID");
                int number;
                files.Add(new QPLFile()
                {
                    FilePath = path,
                    CreationDate = File.GetCreationTime(path),
                    LastModifiedDate = File.GetLastWriteTime(path),
                    ID = ParseGuid((string)root.Attribute("ClassID")) ?? Guid.Empty,
                    ClassName = (string)root.Attribute("ClassName"),
                    OnlineEnabled = onlineClassID != null,
                    OnlineClassID = ParseGuid(onlineClassID),
                    OnlineClassIDNumber = int.TryParse(onlineClassID, out number) ? number : (int?)null,
                    OnlineTeacherID = ParseGuid((string)root.Attribute("TeacherID"))
                });
            }
            return files;
        }

        /// <summary>
        /// The classes of the signed-in teacher, as QPLFiles without a path. When nobody is signed
        /// in, the sign-in dialog is shown over owner first.
        /// </summary>
        public List<QPLFile> GetOnlineClasses(IWin32Window owner, Point? location = null)
        {
            if (!APOWSManager.IsAuthenticated)
                Helpers.ShowAuthenticationDialog(owner, location);
            List<QPLFile> files = new List<QPLFile>();
            if (!APOWSManager.IsAuthenticated)
                return files;
            Guid? teacherID = APOWSManager.OnlineUserInformation.AccountInformation.OnlineID;
            foreach (Class online in APOWSManager.MainWS.GetClassList(teacherID.ToString()))
            {
                files.Add(new QPLFile()
                {
                    ClassName = online.ClassName,
                    OnlineEnabled = true,
                    OnlineClassID = ParseGuid(online.ClassID),
                    OnlineTeacherID = teacherID
                });
            }
            return files;
        }

        public List<Participant> GetParticipantsForOnlineClass(Guid onlineID)
        {
            return new List<Participant>(APOWSManager.MainWS.GetStudentList(onlineID.ToString()));
        }

        private static Guid? ParseGuid(string text)
        {
            Guid id;
            return Guid.TryParse(text, out id) ? id : (Guid?)null;
        }
    }
}

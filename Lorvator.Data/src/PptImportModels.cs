/*
 * Holds plain data for an import exchange: an authentication request, a result listing the
 * account's courses with their topics, an upload response carrying a file id, and an import
 * request that combines account, course, tree, topic and file ids, answered by a success flag and
 * a content item id. None of these types has any logic beyond starting its lists empty.
 */
using System;
using System.Collections.Generic;

namespace Lorvator.Data
{
    public class PptImportAuthenticateResult
    {
        public int accountId { get; set; }
        public bool authenticated { get; set; }
        public List<PptImportAccountCourses> accountCourses { get; set; }

        /// <summary>
        /// Starts accountCourses as an empty list rather than null, so callers can add or enumerate
        /// right after construction, though the setter can still replace it with null.
        /// </summary>
        public PptImportAuthenticateResult() : base()
        {
            this.accountCourses = new List<PptImportAccountCourses>();
        }
    }

    public class PptImportAccountCourses
    {
        public int id { get; set; }
        public int treeId { get; set; }
        public string name { get; set; }
        public List<PptImportAccountCourseTopics> topics { get; set; }

        public PptImportAccountCourses() : base()
        {
            // Initialises topics the same way, so a new course always has an empty topic list.
            this.topics = new List<PptImportAccountCourseTopics>();
        }
    }

    public class PptImportAccountCourseTopics
    {
        public Guid id { get; set; }
        public string name { get; set; }
    }

    public class AuthenticateContext
    {
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Nullable, so a missing district stays distinct from zero.
        /// </summary>
        public int? DistrictId { get; set; }
    }

    public class UploadResponse
    {
        public Guid id { get; set; }
    }

    public class PptImportContext
    {
        public int accountId { get; set; }
        public int courseId { get; set; }
        public int courseTreeId { get; set; }
        /// <summary>
        /// topicId and fileId are Guids, matching PptImportAccountCourseTopics.id and
        /// UploadResponse.id, while the account and course ids are ints.
        /// </summary>
        public Guid topicId { get; set; }
        public Guid fileId { get; set; }
    }

    public class ImportResponse
    {
        public bool success { get; set; }
        public int contentItemId { get; set; }
    }

}

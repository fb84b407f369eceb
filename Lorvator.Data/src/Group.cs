using System;
using System.Collections.Generic;

namespace Lorvator.Data
{
    /// <summary>
    /// Holds the group information.
    /// </summary>
    public class Group
    {
        private String name;
        private uint groupID;
        private List<Participant> participants;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public Group()
        {
            // All three constructors create an empty participant list, so callers can add to
            // Participants straight away. It is null only if a caller assigns null.
            this.Participants = new List<Participant>();
        }

        /// <summary>
        /// Constructor <see cref="Group"/> class.
        /// </summary>
        public Group(String Name)
        {
            // With this constructor the group number keeps its default of 0.
            name = Name;
            this.Participants = new List<Participant>();
        }

        /// <summary>
        /// Constructor Specifying GroupNumber and Group Name for initialization.
        /// </summary>
        public Group(String Name, uint GroupNumber)
        {
            name = Name;
            groupID = GroupNumber;
            this.Participants = new List<Participant>();
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the group number.
        /// </summary>
        /// <value>The group number.</value>
        public uint GroupNumber
        {
            // GroupNumber reads and writes the groupID field, so both names refer to one value.
            get { return groupID; }
            set { groupID = value; }
        }

        /// <summary>
        /// Gets or sets the participants.
        /// </summary>
        /// <value>The participants.</value>
        public List<Participant> Participants
        {
            set { participants = value; }
            get { return participants; }
        }
    }
}

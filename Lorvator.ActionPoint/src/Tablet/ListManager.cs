/*
 * Keeps a set of lists of menu items and answers requests for their item counts and for single
 * items by numeric ID. Speaker notes are parsed once when set. The three participant lists are
 * rebuilt from the current answers on every count request and cached for later item reads. The
 * generic list and the notes are also the targets of selection and level-up: reading an item from
 * either of them makes it the current list that SelectCurrentListItem navigates. The pick and game
 * menus are fixed tables that build a fresh item from the ID on each call and keep no state.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using Lorvator.Data;
using Lorvator.Remotes;

namespace Lorvator.ActionPoint.Tablet
{
    /// <summary>
    /// Builds the menus shown on the presenter's handheld controller. Participant lists are rebuilt
    /// when their item count is asked for, so a count call must come before item calls for the same
    /// list.
    /// </summary>
    public class ListManager
    {
        #region Private Properties

        /// <summary>
        /// Only GetListItem assigns this, and only for the generic list and the speaker notes. It
        /// starts null, so SelectCurrentListItem returns null until one of those two lists has had
        /// an item read.
        /// </summary>
        private ITabletList  currentList = null;
        /// <summary>
        /// Backing store for CurrentListType. The list methods in this class take their type as an
        /// argument and do not read this field.
        /// </summary>
        private ListType listType;

        /// <summary>
        /// Set only by SetSpeakerNotes. While it is null, the notes count is 0 and GetListItem
        /// returns null for notes.
        /// </summary>
        private TabletList speakerNotes;
        /// <summary>
        /// Replaced on every NoResponses count call. It stays null, and item reads for it give
        /// null, until the first such call.
        /// </summary>
        private TabletList noResponseList;
        /// <summary>
        /// Replaced on every ResponseTimes count call, so it holds the times as they were at the
        /// last count.
        /// </summary>
        private TabletList responseTimeList;
        /// <summary>
        /// Replaced on every ResponseDetails count call. It is never null after the first such
        /// call, because the builder returns an empty list for missing input.
        /// </summary>
        private TabletList responseList;

        /// <summary>
        /// Read only when GetListItemCount builds the three participant lists. Setting it does not
        /// touch lists that are already cached.
        /// </summary>
        private ParticipantList participantList;

        #endregion Private Properties
        # region Functions
        /// <summary>
        /// Parses the notes at once, so later count and item calls read the stored list, not the
        /// raw text.
        /// </summary>
        public void SetSpeakerNotes(string Notes)
        {
            // Replaces the stored notes object. currentList is not changed, so if it pointed at
            // the old notes it keeps them until GetListItem reads the notes again.
            speakerNotes = CreateSpeakerNotes(Notes);
        }

        /// <summary>
        /// Write-only. A new value takes effect at the next count call for a participant list type,
        /// and until then the cached lists still show the old participants.
        /// </summary>
        public ParticipantList ParticipantList
        {
            set { participantList = value; }
        }
        
        #endregion Functions

        #region Public Properties
        
        /// <summary>
        /// A plain stored value with no side effects here.
        /// </summary>
        public ListType CurrentListType 
        { 
            get { return listType; } 
            set { listType = value; }
        }

        /// <summary>
        /// For the participant lists this rebuilds and caches the list from the current answers, so
        /// GetListItem afterwards returns items from this snapshot. Calling it for those types with
        /// a null participant list throws, and for non-response and response-time lists a null
        /// question throws too.
        /// </summary>
        public int GetListItemCount(ListType type, Question Q)
        {
            // Generic list and notes counts read lists that already exist. Only the three
            // participant cases build a new list as part of answering.
            switch (type)
            {
                case ListType.GenericList:
                    return ((GenericList == null) ? 0 : GenericList.GetItemCount());
                case ListType.NoResponses:
                    // Each call takes a new snapshot. For example, with 10 participants of whom 7
                    // have answered, this returns 3, and later item reads use those 3 rows even if
                    // more answers arrive.
                    noResponseList = CreateParticipantNonResponseList(participantList, Q);
                    return noResponseList.GetItemCount();
                case ListType.PresenterNotes: 
                    return ((speakerNotes == null) ? 0 : speakerNotes.GetItemCount()); 
                case ListType.ResponseDetails: 
                    // The response builder returns an empty list when the question or participant
                    // list is null, so this case gives 0 where the other participant cases would
                    // throw.
                    responseList = CreateParticipantResponseList(participantList, Q);
                    return responseList.GetItemCount();
                case ListType.ResponseTimes: 
                    responseTimeList = CreateResponseTimeList(participantList, Q);
                    return responseTimeList.GetItemCount(); 
                case ListType.CombinedNotes: 
                    // Fixed count, not taken from any list.
                    return 6;
                // Any type without its own case, and any undefined enum value, counts as empty.
                default: return 0;
            }
        }

        /// <summary>
        /// Item 0 and a missing current list both yield null. Item 255 means go up one level, and
        /// yields null when already at the top level.
        /// </summary>
        public TabletListItem SelectCurrentListItem(int itemID)
        {
            // ID 0 is the title row in these menus, so it never selects anything.
            if (itemID == 0 || currentList == null) return null;
            
            // 255 is reserved as the go-back code, so no list can use it as a normal item ID.
            if (itemID == 255)
            {
                if ( currentList.IsTopLevel() ) return null;
                // Returns whatever LevelUp yields. currentList itself is not reassigned here.
                return currentList.LevelUp();

            }
            // All other IDs are handed to the current list, which decides what the ID selects.
            return currentList.SelectItem(itemID);
        }

        /// <summary>
        /// Only the generic list and speaker notes become the current list, so selection and
        /// level-up work only on those two. The participant lists are read from the copies cached
        /// by GetListItemCount and give null until that has been called. A null GenericList throws
        /// here, unlike in the count method.
        /// </summary>
        public TabletListItem GetListItem(ListType type, int itemID)
        {
            // Stays null for types with no case, such as CombinedNotes, and for participant lists
            // that have not been counted yet.
            TabletListItem itemData = null;

            switch (type)
            {
                case ListType.GenericList:
                    // Assigned before the read, so currentList already points at the generic list
                    // even when GetItemData then fails.
                    currentList = GenericList;
                    itemData = GenericList.GetItemData(itemID);
                    break;
                case ListType.NoResponses:
                    if (noResponseList != null)
                    {
                        // Participant lists never become the current list, so selection after this
                        // still works on the last generic or notes list that was read.
                        itemData = noResponseList.GetItemData(itemID);
                    }
                    break;
                case ListType.PresenterNotes:
                    if (speakerNotes != null)
                    {
                        // Assigned only when notes exist. If they are null, currentList keeps
                        // whatever it held before.
                        currentList = speakerNotes;
                        itemData = speakerNotes.GetItemData(itemID);
                    }
                    break;
                case ListType.ResponseDetails:
                    if (responseList != null)
                    {
                        itemData = responseList.GetItemData(itemID);
                    }
                    break;
                case ListType.ResponseTimes:
                    if (responseTimeList != null)
                    {
                        itemData = responseTimeList.GetItemData(itemID);
                    }
                    break;
            }
            return itemData;
        }

        /// <summary>
        /// Item 0 is a non-action title. Item n maps to participant n-1, so IDs are 1-based and
        /// must not exceed the participant count.
        /// </summary>
        public TabletListItem GetPickSpecificItem(int itemID, ParticipantList pl)
        {
            // A new item is built on every call, so callers never share item objects.
            TabletListItem item = new TabletListItem();

            item.ID = itemID;
            item.IsAction = true;

            if (itemID == 0)
            {
                item.Text = "Select a Participant";
                item.IsAction = false;
                return item;
            }

            // The ID is shifted down by one to reach the list, so ID 3 reads Participants[2].
            Participant p = pl.Participants[itemID - 1];
            // Shows the name followed by the remote ID in brackets, as in "<name> [12]".
            item.Text = p.Name + " [" + p.RemoteID.ToString() + "]";

            return item;
        }

        /// <summary>
        /// Item 0 is the non-action title and items 1 to 6 are the pick choices. Any other ID gets
        /// an action item with no text set.
        /// </summary>
        public TabletListItem GetPickSpecialItem(int itemID)
        {
            // Same pattern as the participant pick: a new item each call, marked as an action
            // unless it is the title row.
            TabletListItem item = new TabletListItem();

            item.ID = itemID;
            item.IsAction = true;

            // The switch only sets Text and IsAction. The ID is already copied from the argument
            // above.
            switch (itemID)
            {
                case 0:
                    item.Text = "Pick (Special)";
                    item.IsAction = false;
                    break;

                case 1:
                    item.Text = "From Everyone";
                    break;

                case 2:
                    item.Text = "Using Predefined Odds";
                    break;

                case 3:
                    item.Text = "Answered Correctly";
                    break;

                case 4:
                    item.Text = "Answered Incorrectly";
                    break;

                case 5:
                    item.Text = "Not Answered";
                    break;

                case 6:
                    item.Text = "Specific Participant";
                    break;
            }

            return item;
        }

        // bExitGame == true means this is if the user has pressed cancel and therefore we just need to show the quitgame/cancel option
        public TabletListItem GetGameListItem(string game, int itemID, bool bFinalScores, bool bExitGame)
        {
            // Every branch below starts from this action item. Cases that match nothing return it
            // with only ID and IsAction set.
            TabletListItem item = new TabletListItem();

            item.ID = itemID;
            item.IsAction = true;

            // The game name is lower-cased first, so "BaseBall" and "baseball" match the same
            // case. A name that matches no case returns the bare action item.
            switch (game.ToLower())
            {
                case "baseball":
                    // The exit menu is checked before the final-scores flag, so bExitGame wins
                    // when both flags are true.
                    if (bExitGame)
                    { 
                        switch (itemID)
                        {
                            case 0: 
                                item.Text = "Final Scores";
                                item.IsAction = false;
                                break;
                            case 1: 
                                item.Text = "Exit Game";
                                break;
                            case 2:
                                item.Text = "Scores";
                                break;
                        }
                    }
                    else
                    {
                        // The final-scores prompt has three rows: a title and the two answers Yes
                        // and No.
                        if (bFinalScores)
                        {
                            switch (itemID)
                            {
                                case 0:
                                    item.Text = "Show Final Scores?";
                                    item.IsAction = false;
                                    break;
                                case 1:
                                    item.Text = "Yes";
                                    break;
                                case 2:
                                    item.Text = "No";
                                    break;
                            }
                        }
                        else
                        {
                            // The normal in-game menu for this game, reached only when neither
                            // flag is set.
                            switch (itemID)
                            {
                                case 0:
                                    item.Text = "BaseBall";
                                    item.IsAction = false;
                                    break;
                                case 1:
                                    item.Text = "Continue";
                                    break;
                                case 2:
                                    item.Text = "Player Scores";
                                    break;
                                // Slots 3 and 4 are blank, non-action entries so Previous Question
                                // and Exit Game stay at 5 and 6 as in the other games.
                                case 3:
                                case 4:
                                    item.Text = "";
                                    item.IsAction = false;
                                    break;
                                case 5:
                                    item.Text = "Previous Question";
                                    break;
                                case 6:
                                    item.Text = "Exit Game";
                                    break;
                            }
                        }
                    }
                    break;

                // Same three-menu layout as baseball. The main menu fills slots 3 and 4 with Track
                // and Final Scores.
                case "fasttrack":
                    if (bExitGame)
                    { 
                        switch (itemID)
                        {
                            case 0:
                                item.Text = "Final Scores";
                                item.IsAction = false;
                                break;
                            case 1:
                                item.Text = "Exit Game";
                                break;
                            case 2:
                                item.Text = "Scores";
                                break;
                        }
                    }
                    else
                    {
                        if (bFinalScores)
                        {
                            switch (itemID)
                            {
                                case 0:
                                    item.Text = "Show Final Scores?";
                                    item.IsAction = false;
                                    break;
                                case 1:
                                    item.Text = "Yes";
                                    break;
                                case 2:
                                    item.Text = "No";
                                    break;
                            }
                        }
                        else
                        {
                            switch (itemID)
                            {
                                case 0:
                                    item.Text = "Fast Track";
                                    item.IsAction = false;
                                    break;
                                case 1:
                                    item.Text = "Next";
                                    break;
                                case 2:
                                    item.Text = "Scores";
                                    break;
                                case 3:
                                    item.Text = "Track";
                                    break;
                                case 4:
                                    item.Text = "Final Scores";
                                    break;
                                case 5:
                                    item.Text = "Previous Question";
                                    break;
                                case 6:
                                    item.Text = "Exit Game";
                                    break;
                            }
                        }
                    }
                    break;


                case "marsmission":
                // Both spellings lead to the same menu.
                case "missiontomars":
                    // Both spellings share one body, because the case label for the first falls
                    // straight through to this one.
                    if (bExitGame)
                    { 
                        switch (itemID)
                        {
                            case 0:
                                item.Text = "Final Scores";
                                item.IsAction = false;
                                break;
                            case 1:
                                item.Text = "Exit Game";
                                break;
                            case 2:
                                item.Text = "Scores";
                                break;
                        }
                    }
                    else
                    {
                        if (bFinalScores)
                        {
                            switch (itemID)
                            {
                                case 0:
                                    item.Text = "Show Final Scores?";
                                    item.IsAction = false;
                                    break;
                                case 1:
                                    item.Text = "Yes";
                                    break;
                                case 2:
                                    item.Text = "No";
                                    break;

                            }
                        }
                        else
                        {
                            switch (itemID)
                            {
                                case 0:
                                    item.Text = "Mars Mission";
                                    item.IsAction = false;
                                    break;
                                case 1:
                                    item.Text = "Next";
                                    break;
                                case 2:
                                    item.Text = "Scores";
                                    break;
                                case 3:
                                    item.Text = "Mission";
                                    break;
                                case 4:
                                    item.Text = "Final Scores";
                                    break;
                                case 5:
                                    item.Text = "Previous Question";
                                    break;
                                case 6:
                                    item.Text = "Exit Game";
                                    break;
                            }
                        }
                    }
                    break;

                // Same layout again. The main menu puts Categories where the other games put Next,
                // and Teams in slot 3.
                case "quandary":
                    if (bExitGame)
                    { 
                        switch (itemID)
                        {
                            case 0:
                                item.Text = "Final Scores";
                                item.IsAction = false;
                                break;
                            case 1:
                                item.Text = "Exit Game";
                                break;
                            case 2:
                                item.Text = "Scores";
                                break;
                        }
                    }
                    else
                    {
                        if (bFinalScores)
                        {
                            switch (itemID)
                            {
                                case 0:
                                    item.Text = "Show Final Scores?";
                                    item.IsAction = false;
                                    break;
                                case 1:
                                    item.Text = "Yes";
                                    break;
                                case 2:
                                    item.Text = "No";
                                    break;
                            }
                        }
                        else
                        {
                            switch (itemID)
                            {
                                case 0:
                                    item.Text = "Quandary";
                                    item.IsAction = false;
                                    break;
                                case 1:
                                    item.Text = "Categories";
                                    break;
                                case 2:
                                    item.Text = "Scores";
                                    break;
                                case 3:
                                    item.Text = "Teams";
                                    break;
                                case 4:
                                    item.Text = "Final Scores";
                                    break;
                                case 5:
                                    item.Text = "Previous Question";
                                    break;
                                case 6:
                                    item.Text = "Exit Game";
                                    break;
                            }
                        }
                    }
                    break;
            }

            // IDs above those listed, for example 7, return an action item whose Text was never
            // set.
            return item;
        }


        #endregion

        #region Create Lists

        /// <summary>
        /// Supplied from outside and never built by this class. GetListItem reads it directly,
        /// while the count guards against null.
        /// </summary>
        public TabletList GenericList { get; set; }

        /// <summary>
        /// A null or empty input becomes an empty root element. Input that fails to parse as XML is
        /// treated as plain text, with each non-empty line becoming a Note.
        /// </summary>
        public TabletList CreateSpeakerNotes(string xmlData)
        {
            // An empty root means the parse below succeeds and the loop later finds no notes,
            // which gives an empty list.
            if (string.IsNullOrEmpty(xmlData))
            {
                xmlData = "<SpeakerNotes />";
            }

            // Holds either the parsed input or, on failure, a document rebuilt from its lines.
            XmlDocument iWb = new XmlDocument();
            try
            {
                // Any well-formed root element is accepted. Only its direct Note children are used
                // later, whatever the root's name.
                iWb.LoadXml(xmlData);
            }
            catch (Exception)
            {
                // A new SpeakerNotes root is created so the text-mode notes have the same shape as
                // parsed XML.
                XmlElement iWbElt = iWb.CreateElement("SpeakerNotes");
                iWb.AppendChild(iWbElt);

                if (xmlData.Length > 0)
                {
                    // Splitting on the platform newline works after the Replace below has turned
                    // CRLF pairs into that newline.
                    string[] separator = new string[] { Environment.NewLine };
                    // Turns CRLF into the platform newline so that the split below breaks on it.
                    xmlData = xmlData.Replace("\r\n", Environment.NewLine);
                    // Blank lines are dropped, so "a\r\n\r\nb" gives two notes.
                    string[] splits = xmlData.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                    
                    // Each line becomes a flat Note with no children, so all plain-text notes end
                    // up as leaves with ID 0.
                    foreach (string dataText in splits)
                    {
                        XmlElement note = iWb.CreateElement("Note");
                        XmlAttribute text = iWb.CreateAttribute("Text");
                        text.Value = dataText;
                        note.Attributes.Append(text);
                        iWbElt.AppendChild(note);
                    }
                }
            }
            
            // Passes null where the participant builders pass a name string.
            TabletList list = new TabletList(null);

            // A document with no root element adds no items and returns the empty list.
            if (iWb.DocumentElement != null)
            {
                // The XPath selects only direct Note children of the root. Other elements, and
                // Notes nested under them, are skipped.
                XmlNodeList nodes = iWb.DocumentElement.SelectNodes("./Note");

                // Shared by all top-level notes, so only notes with children take numbers, in
                // order 1, 2, 3.
                int children = 1;
                foreach (XmlNode node in nodes)
                {
                    // The counter goes in by ref, so for top-level notes A (leaf), B (with
                    // children) and C (with children), the IDs are A=0, B=1, C=2.
                    TabletListItem item = CreateSpeakerNote(node, ref children);
                    list.Items.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// Notes with child notes get the next ID from the shared counter and then increase it.
        /// Leaf notes get ID 0. Each level counts again from 1. A Note without a Text attribute
        /// throws.
        /// </summary>
        private TabletListItem CreateSpeakerNote(XmlNode node, ref int itemID)
        {
            TabletListItem iItem = new TabletListItem();

            // Only direct Note children count. Their presence decides whether this note takes a
            // number.
            XmlNodeList nodes = node.SelectNodes("./Note");

            int children = 1;

            // The Text attribute is read as it is. The Text of an element made from a plain-text
            // line is the whole line.
            iItem.Text = node.Attributes["Text"].Value;
            
            // Post-increment gives this note the current value and moves the shared counter on for
            // the next parent at the same level.
            if (nodes.Count > 0)
                iItem.ID = itemID++;
            else
                iItem.ID = 0;

            foreach (XmlNode childNode in nodes)
            {
                // The local counter passed here restarts at 1 for each parent, so the children of
                // different parents can have the same IDs.
                TabletListItem childItem = CreateSpeakerNote(childNode, ref children);
                iItem.Nodes.Add(childItem);
            }
            return iItem;
        }

        /// <summary>
        /// Always returns null. The attribute's message names where that list now comes from.
        /// </summary>
        [Obsolete("Handled by the Help Command instead")]
        internal TabletList CreateParticipantHelpList() 
        {
            return null;
        }


        /// <summary>
        /// Lists one row per participant who has an answer to the question, in the order of the
        /// participant list.
        /// </summary>
        public TabletList CreateParticipantResponseList(ParticipantList pl, Question Q)
        {
            TabletList list = new TabletList("Response Data");

            // Returns an empty list, not null, so the count case can call GetItemCount on the
            // result.
            if (Q == null || pl == null)
                return list;


            // Participants with no answer are skipped, so the row count can be smaller than the
            // number of participants.
            foreach (Participant participant in pl.Participants)
            {
                Answer participantAnswer = null;

                // Spontaneous questions store answers by their own number, not by question ID.
                if (Q.IsSpontaneousQuestion)
                    participantAnswer = participant.GetSpontaneousAnswer(Q.SpontaneousQuestionNumber);
                else
                    participantAnswer = participant.GetAnswer(Q.QuestionID);
                
                if (participantAnswer != null)
                {
                    TabletListItem item = new TabletListItem();
                   
                    // Equation answers are converted to display text before the name is added.
                    if (Q.Type == Lorvator.Shared.QuestionType.Equation)
                    {
                        item.Text = Lorvator.Data.Data.EquationText(participantAnswer.Text) + " " + participant.Name;
                    }
                    else
                    {
                        // Gives rows such as "B <name>", with the answer text before the
                        // participant's name.
                        item.Text = participantAnswer.Text + " " + participant.Name;
                    }
                    
                    
                   
                    // ID 0 marks these rows as plain entries with no sub-list.
                    item.ID = 0;
                    // No parent is set, so each row is a top-level entry of this list.
                    item.Parent = null;
                    list.Items.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// Uses the same answer lookup as the response list but keeps the opposite cases. For one
        /// question, each participant therefore appears in exactly one of the two lists.
        /// </summary>
        public TabletList CreateParticipantNonResponseList(ParticipantList pl, Question Q)
        {
            TabletList list = new TabletList("Non-Response List");

            foreach (Participant participant in pl.Participants)
            {
                int questionID = Q.QuestionID;
                Answer participantAnswer = null;
                
                if (Q.IsSpontaneousQuestion)
                    participantAnswer = participant.GetSpontaneousAnswer(Q.SpontaneousQuestionNumber);
                else
                    participantAnswer = participant.GetAnswer(Q.QuestionID);
                
                // Only participants whose lookup returned null get a row here.
                if (participantAnswer == null)
                {
                    TabletListItem item = new TabletListItem();

                    // Lists the ID with the name, since these participants have no answer to show.
                    item.Text = participant.ParticipantID + " - " + participant.Name;
                    item.ID = 0;
                    item.Parent = null;
                    list.Items.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// Lists the response times of the participants who answered, in participant-list order.
        /// </summary>
        public TabletList CreateResponseTimeList(ParticipantList pl, Question Q)
        {
            TabletList list = new TabletList("Response Times");

            // Like the non-response list, this loop has no null guard, so a null list or question
            // throws.
            foreach (Participant participant in pl.Participants)
            {
                Answer participantAnswer = null; 
                if (Q.IsSpontaneousQuestion)
                    participantAnswer = participant.GetSpontaneousAnswer(Q.SpontaneousQuestionNumber);
                else
                    participantAnswer = participant.GetAnswer(Q.QuestionID);

                if (participantAnswer != null)
                {
                    // Turns the response time into seconds: 2345 becomes 2.345, shown as "2.35s".
                    float respTime = participantAnswer.ResponseTime / 1000f;
                    TabletListItem item = new TabletListItem();

                    // "#0.00" keeps at least one whole digit and two decimals, so 500 becomes
                    // "0.50s : <name>".
                    item.Text = respTime.ToString("#0.00") + "s : " + participant.Name;
                    item.ID = 0;
                    item.Parent = null;
                    list.Items.Add(item);
                }
            }

            return list;
        }

        #endregion
    }//class
}//namespace

/*
 * Adds a localized Remove button ahead of the participant name. Clicking it clears the
 * participant's RequestingHelp flag, and the data item then picks this up through its
 * PropertyChanged subscription.
 */
using System;
using System.Windows.Forms;

using Lorvator.Languages;

using Telerik.WinControls.UI;
using Telerik.WinControls;
using Telerik.WinControls.Layouts;

using Lorvator.Utility;
using Lorvator.Data;

namespace Lorvator.ActionPoint.Forms.Collaboration
{
    public class HelpRadListVisualItem : ParticipantRadListVisualItem
    {
        internal RadButtonElement buttonRemove = new RadButtonElement();

        protected override void CreateChildElements()
        {
            base.CreateChildElements();

            buttonRemove.Text = ReadCsv.SharedLocalizer[Strings.Action.Remove];
            buttonRemove.Click += new System.EventHandler(buttonRemove_Click);
            // Inserting at the label's index places the button to the left of the name.
            int index = stack.Children.IndexOf(labelParticipantName);
            stack.Children.Insert(index, buttonRemove);

            Text = "";
        }

        /// <summary>
        /// Writes to the Participant directly, not through the data item's RequestingHelp setter.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            Participant participant = ((ParticipantRadListDataItem)Data).Participant;
            participant.RequestingHelp = false;
        }
    }
}

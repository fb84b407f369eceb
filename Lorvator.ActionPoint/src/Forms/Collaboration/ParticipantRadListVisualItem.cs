/*
 * Base row for the collaboration participant lists: a horizontal stack holding an enlarged name
 * label that subclasses extend by inserting elements in front of it. Synchronize fills the label
 * from the bound Participant and highlights it while collaborating. It also creates a hidden
 * Control that subclasses use to marshal work to its thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Lorvator.Languages;

using Telerik.WinControls.UI;
using Telerik.WinControls;
using Telerik.WinControls.Layouts;

using Lorvator.Utility;
using Lorvator.Data;

namespace Lorvator.ActionPoint.Forms.Collaboration
{
    public class ParticipantRadListVisualItem : RadListVisualItem
    {
        protected Color labelDefaultColor;
        internal RadLabelElement labelParticipantName = new RadLabelElement();
        protected StackLayoutPanel stack;

        protected Control mainThreadControl;

        /// <summary>
        /// Reports the plain list item type so theme styling for RadListVisualItem applies to this
        /// class and its subclasses.
        /// </summary>
        protected override Type ThemeEffectiveType
        {
            get
            {
                return typeof(RadListVisualItem);
            }
        }

        protected override void CreateChildElements()
        {
            base.CreateChildElements();

            // CreateControl forces the handle on the thread running CreateChildElements, so later
            // InvokeRequired and Invoke calls target that thread.
            mainThreadControl = new Control("ParticipantRadListVisualItem control");
            mainThreadControl.CreateControl();

            // Captured before any highlight, so it can be restored when the participant stops
            // collaborating.
            this.labelDefaultColor = labelParticipantName.BackColor;
            labelParticipantName.StretchHorizontally = true;
            // Doubles the label font size, for example from 9 pt to 18 pt.
            labelParticipantName.Font = new Font(labelParticipantName.Font.FontFamily, labelParticipantName.Font.SizeInPoints * 2);

            stack = new StackLayoutPanel();
            stack.Orientation = Orientation.Horizontal;
            stack.Children.Add(labelParticipantName);
            this.Children.Add(stack);

            Text = "";
        }

        public virtual void DoVisualItemRefresh()
        {
            Text = "";
        }

        public override void Synchronize()
        {
            base.Synchronize();
            Text = "";
            Participant participant = ((ParticipantRadListDataItem)Data).Participant;
            labelParticipantName.Text = participant.Name;
            // Reads the Participant's own flag rather than the data item's property.
            labelParticipantName.BackColor = participant.IsCollaborating ? Color.CornflowerBlue : labelDefaultColor;
        }

    }
}

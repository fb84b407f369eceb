/*
 * Adds a collaboration check box in front of the participant name in a list row and keeps it bound
 * both ways to the data item's IsCollaborating value. The box starts disabled and is enabled from
 * CanCollaborate by Synchronize or by a later CanCollaborate change. Ticking the box writes back
 * to the data item, which forwards the value to its Participant. Changes raised by the data item
 * flow back into the box through DataPropertyChanged.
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
    public class CollaborationRadListVisualItem : ParticipantRadListVisualItem
    {
        /// <summary>
        /// Its toggle state mirrors the bound data item's IsCollaborating value.
        /// </summary>
        internal RadCheckBoxElement checkBoxIsCollaborating = new RadCheckBoxElement();

        protected override void CreateChildElements()
        {
            base.CreateChildElements();

            // Stays disabled until Synchronize or a CanCollaborate change reads the data item's
            // CanCollaborate flag.
            checkBoxIsCollaborating.Enabled = false;
            checkBoxIsCollaborating.ToggleStateChanged +=
                new StateChangedEventHandler(checkBoxIsCollaborating_ToggleStateChanged);

            // Inserting at the label's index pushes the label one slot right, so the check box
            // sits to the left of the name in the horizontal stack.
            int index = stack.Children.IndexOf(labelParticipantName);
            stack.Children.Insert(index, checkBoxIsCollaborating);

            Text = "";
        }

        public override void DoVisualItemRefresh()
        {
            base.DoVisualItemRefresh();
            // Re-reads IsCollaborating from the data item so a refresh shows its current value.
            checkBoxIsCollaborating.ToggleState =
                ((ParticipantRadListDataItem)Data).IsCollaborating ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
        }

        /// <summary>
        /// Programmatic ToggleState changes from Synchronize or DataPropertyChanged also raise this
        /// event; the data item setter only writes to the Participant when the value differs.
        /// </summary>
        private void checkBoxIsCollaborating_ToggleStateChanged(
            object sender, StateChangedEventArgs args)
        {
            ((ParticipantRadListDataItem)Data).IsCollaborating =
                checkBoxIsCollaborating.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
        }

        public override void Synchronize()
        {
            base.Synchronize();
            Participant participant = ((ParticipantRadListDataItem)Data).Participant;
            checkBoxIsCollaborating.ToggleState =
                ((ParticipantRadListDataItem)Data).IsCollaborating ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            checkBoxIsCollaborating.Enabled = ((ParticipantRadListDataItem)Data).CanCollaborate;
        }

        protected override void DataPropertyChanged(object sender, RadPropertyChangedEventArgs e)
        {
            base.DataPropertyChanged(sender, e);
            // The cases match the names registered as RadProperties on ParticipantRadListDataItem.
            switch (e.Property.Name)
            {
                case "IsCollaborating":
                    checkBoxIsCollaborating.ToggleState =
                        (bool)e.NewValue ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
                    break;
                case "CanCollaborate":
                    // Off the thread that created mainThreadControl, the whole Synchronize runs
                    // there through a blocking Invoke. Synchronize re-reads CanCollaborate from
                    // the data item instead of using e.NewValue.
                    if (mainThreadControl.InvokeRequired)
                    {
                        mainThreadControl.Invoke(
                            new MethodInvoker(() =>
                            {
                                Synchronize();
                            })
                        );
                    }
                    else
                    {
                        checkBoxIsCollaborating.Enabled = (bool)e.NewValue;
                    }
                    break;
                default: break;
            }
        }
    }
}

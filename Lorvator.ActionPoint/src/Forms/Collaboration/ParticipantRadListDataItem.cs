/*
 * Wraps a Participant as a list data item and mirrors three of its boolean flags into Telerik
 * RadProperties, so visual items get DataPropertyChanged notifications. Participant changes arrive
 * through PropertyChanged and are copied into the matching property. The IsCollaborating and
 * RequestingHelp setters also push values back to the Participant, so those two flow both ways,
 * while CanCollaborate only flows from the Participant.
 */
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Lorvator.Data;
using System.ComponentModel;

namespace Lorvator.ActionPoint.Forms.Collaboration
{
    public class ParticipantRadListDataItem : RadListDataItem
    {
        private Participant participant;
        public Participant Participant
        {
            get { return participant; }
            // The value must not be null, because the handler is attached to it at once. Current
            // flag values are not copied here; all three properties keep their default of false
            // until the participant raises a change.
            set
            {
                participant = value;
                participant.PropertyChanged +=
                    new PropertyChangedEventHandler(participant_PropertyChanged);
            }
        }

        /// <summary>
        /// Only the three named properties are mirrored, and any other property name is ignored.
        /// </summary>
        private void participant_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CanCollaborate":
                    CanCollaborate = Participant.CanCollaborate;
                    break;
                case "IsCollaborating":
                    IsCollaborating = Participant.IsCollaborating;
                    break;
                case "RequestingHelp":
                    RequestingHelp = Participant.RequestingHelp;
                    break;
                default: break;
            }
        }

        /// <summary>
        /// These registered names are the strings the visual items switch on in
        /// DataPropertyChanged, and each defaults to false.
        /// </summary>
        public static RadProperty IsCollaboratingProperty =
            RadProperty.Register("IsCollaborating", typeof(bool), typeof(ParticipantRadListDataItem),
                                 new RadElementPropertyMetadata(false));

        public static RadProperty CanCollaborateProperty =
            RadProperty.Register("CanCollaborate", typeof(bool), typeof(ParticipantRadListDataItem),
                                 new RadElementPropertyMetadata(false));

        public static RadProperty RequestingHelpProperty =
            RadProperty.Register("RequestingHelp", typeof(bool), typeof(ParticipantRadListDataItem),
                                 new RadElementPropertyMetadata(false));

        public bool CanCollaborate
        {
            get { return (bool)this.GetValue(CanCollaborateProperty); }
            set { this.SetValue(CanCollaborateProperty, value); }
        }

        public bool IsCollaborating
        {
            get { return (bool)this.GetValue(IsCollaboratingProperty); }
            set
            {
                // Participant must already be set, since this reads it. The inequality check stops
                // the round trip: if the participant turns IsCollaborating true, the handler sets
                // this to true, the check sees equal values and skips the write, and SetValue
                // notifies the visual item.
                if (participant.IsCollaborating != value) participant.IsCollaborating = value;
                this.SetValue(IsCollaboratingProperty, value);
            }
        }

        public bool RequestingHelp
        {
            get { return (bool)this.GetValue(RequestingHelpProperty); }
            set
            {
                if (participant.RequestingHelp != value) participant.RequestingHelp = value;
                this.SetValue(RequestingHelpProperty, value);
            }
        }
    }
}

namespace Lorvator.Collaboration
{
    using System;
    using System.Runtime.Serialization;
    using Lorvator.Data;

    /// <summary>
    /// Add events to add additional arguments for the CollaborationEventHandler delegate
    /// </summary>
    [DataContract]
    [KnownType(typeof(AnnotationRectangle))]
    [KnownType(typeof(AnnotationCircle))]
    [KnownType(typeof(AnnotationLine))]
    [KnownType(typeof(AnnotationObject))]
    [KnownType(typeof(PathObject))]
    [KnownType(typeof(AnnotationPenStrokes))]
    [KnownType(typeof(CollaborationCommand))]
    [KnownType(typeof(Question))]
    public class CollaborationEventArgs : EventArgs
    {
        /// <summary>
        /// The command to send
        /// </summary>
        [DataMember]
        public CollaborationCommand Command { get; set; }

        /// <summary>
        /// The value to attach to the command (object)
        /// </summary>
        [DataMember]
        public object Value { get; set; }
    }
}

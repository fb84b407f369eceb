namespace Lorvator.Collaboration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// An annotation drawn on a collaboration screen, sent as the Value of CollaborationEventArgs.
    /// The lower-case names follow the client's message fields. The angle is in degrees; a
    /// scaleRatio of 0.0 means none was stored.
    /// </summary>
    [DataContract]
    public class AnnotationObject
    {
        [DataMember]
        public float width { get; set; }

        [DataMember]
        public float height { get; set; }

        [DataMember]
        public float angle { get; set; }

        [DataMember]
        public double scaleRatio { get; set; }
    }

    [DataContract]
    public class AnnotationRectangle : AnnotationObject
    {
    }

    [DataContract]
    public class AnnotationCircle : AnnotationObject
    {
    }

    [DataContract]
    public class AnnotationLine : AnnotationObject
    {
    }

    [DataContract]
    public class AnnotationPenStrokes : AnnotationObject
    {
    }

    [DataContract]
    public class PathObject : AnnotationObject
    {
    }
}

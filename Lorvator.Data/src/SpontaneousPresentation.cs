using System.Runtime.Serialization;

namespace Lorvator.Data
{
    /// <summary>
    /// The presentation of a spontaneous session: it starts empty and its questions are added
    /// one by one as they are asked (AddQuestion), the newest being reached with Next.
    /// </summary>
    [DataContract]
    public class SpontaneousPresentation : BasePresentation
    {
    }
}

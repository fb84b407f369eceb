using System.Collections;
using System.Collections.Generic;

namespace Lorvator.WizTeach.MultiInput
{
    /// <summary>The Elo point packets by pen number, in pen number order.</summary>
    public class PointPackets : IEnumerable<EloHidExdApi.MY_POINT_PACKET>
    {
        private readonly List<EloHidExdApi.MY_POINT_PACKET> packets = new List<EloHidExdApi.MY_POINT_PACKET>();

        public EloHidExdApi.MY_POINT_PACKET this[uint penNumber]
        {
            get
            {
                while (packets.Count <= penNumber)
                {
                    packets.Add(new EloHidExdApi.MY_POINT_PACKET());
                }
                return packets[(int)penNumber];
            }
        }

        public IEnumerator<EloHidExdApi.MY_POINT_PACKET> GetEnumerator()
        {
            return packets.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

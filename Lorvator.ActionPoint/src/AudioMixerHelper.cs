using System.Runtime.InteropServices;

namespace Lorvator.ActionPoint
{
    /// <summary>
    /// Sets the master output volume (the tablet's volume soft keys), through winmm.
    /// </summary>
    public static class AudioMixerHelper
    {
        [DllImport("winmm.dll")]
        private static extern int waveOutSetVolume(System.IntPtr hwo, uint dwVolume);

        /// <summary>
        /// percent: 0 to 100, both channels alike.
        /// </summary>
        public static void SetVolume(int percent)
        {
            uint level = (uint)(0xFFFF * percent / 100);
            waveOutSetVolume(System.IntPtr.Zero, (level << 16) | level);
        }
    }
}

using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace Lorvator.Utility
{
    /// <summary>
    /// Grabs still frames from a video file through the DirectShow media detector (qedit.dll,
    /// Windows only); used for the poster image of a movie.
    /// </summary>
    public class VideoFrameReader : IDisposable
    {
        private static readonly Guid CLSID_MediaDet = new Guid("65BD0711-24D2-4ff7-9324-ED2E5D3ABAFA");
        private static readonly Guid MEDIATYPE_Video = new Guid("73646976-0000-0010-8000-00AA00389B71");
        private static readonly Guid FORMAT_VideoInfo = new Guid("05589F80-C356-11CE-BF01-00AA0055595A");

        private IMediaDet mediaDet;
        private Size frameSize;
        private double frameRate;

        /// <summary>
        /// Opens the file and selects its first video stream; throws if it has none.
        /// </summary>
        public VideoFrameReader(string filename)
        {
            mediaDet = (IMediaDet)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_MediaDet, true));
            Marshal.ThrowExceptionForHR(mediaDet.put_Filename(filename));
            int streams;
            Marshal.ThrowExceptionForHR(mediaDet.get_OutputStreams(out streams));
            for (int i = 0; i < streams; i++)
            {
                Guid type;
                Marshal.ThrowExceptionForHR(mediaDet.put_CurrentStream(i));
                Marshal.ThrowExceptionForHR(mediaDet.get_StreamType(out type));
                if (type != MEDIATYPE_Video)
                    continue;
                AM_MEDIA_TYPE mt = new AM_MEDIA_TYPE();
                Marshal.ThrowExceptionForHR(mediaDet.get_StreamMediaType(ref mt));
                try
                {
                    if (mt.formattype == FORMAT_VideoInfo && mt.pbFormat != IntPtr.Zero)
                    {
                        // VIDEOINFOHEADER: two RECTs, two DWORDs and a REFERENCE_TIME, then the
                        // BITMAPINFOHEADER, whose width and height follow its size field.
                        frameSize = new Size(Marshal.ReadInt32(mt.pbFormat, 52), Math.Abs(Marshal.ReadInt32(mt.pbFormat, 56)));
                    }
                }
                finally
                {
                    if (mt.pbFormat != IntPtr.Zero)
                        Marshal.FreeCoTaskMem(mt.pbFormat);
                    if (mt.pUnk != IntPtr.Zero)
                        Marshal.Release(mt.pUnk);
                }
                mediaDet.get_FrameRate(out frameRate);
                return;
            }
            throw new InvalidDataException(filename + " has no video stream.");
        }

        /// <summary>
        /// The frame at the given index, at the video's own size.
        /// </summary>
        public Image GetFrame(int frameIndex)
        {
            double time = frameRate > 0 ? frameIndex / frameRate : 0;
            string bitmapFile = Path.GetTempFileName();
            try
            {
                Marshal.ThrowExceptionForHR(mediaDet.WriteBitmapBits(time, frameSize.Width, frameSize.Height, bitmapFile));
                using (Image image = Image.FromFile(bitmapFile))
                {
                    return new Bitmap(image);
                }
            }
            finally
            {
                File.Delete(bitmapFile);
            }
        }

        public void Dispose()
        {
            if (mediaDet != null)
            {
                Marshal.ReleaseComObject(mediaDet);
                mediaDet = null;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct AM_MEDIA_TYPE
        {
            public Guid majortype;
            public Guid subtype;
            public int bFixedSizeSamples;
            public int bTemporalCompression;
            public int lSampleSize;
            public Guid formattype;
            public IntPtr pUnk;
            public int cbFormat;
            public IntPtr pbFormat;
        }

        [ComImport, Guid("65BD0710-24D2-4ff7-9324-ED2E5D3ABAFA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IMediaDet
        {
            [PreserveSig] int get_Filter([MarshalAs(UnmanagedType.IUnknown)] out object pVal);
            [PreserveSig] int put_Filter([MarshalAs(UnmanagedType.IUnknown)] object newVal);
            [PreserveSig] int get_OutputStreams(out int pVal);
            [PreserveSig] int get_CurrentStream(out int pVal);
            [PreserveSig] int put_CurrentStream(int newVal);
            [PreserveSig] int get_StreamType(out Guid pVal);
            [PreserveSig] int get_StreamTypeB([MarshalAs(UnmanagedType.BStr)] out string pVal);
            [PreserveSig] int get_StreamLength(out double pVal);
            [PreserveSig] int get_Filename([MarshalAs(UnmanagedType.BStr)] out string pVal);
            [PreserveSig] int put_Filename([MarshalAs(UnmanagedType.BStr)] string newVal);
            [PreserveSig] int GetBitmapBits(double streamTime, out int pBufferSize, IntPtr pBuffer, int width, int height);
            [PreserveSig] int WriteBitmapBits(double streamTime, int width, int height, [MarshalAs(UnmanagedType.BStr)] string filename);
            [PreserveSig] int get_StreamMediaType(ref AM_MEDIA_TYPE pVal);
            [PreserveSig] int GetSampleGrabber(out IntPtr ppVal);
            [PreserveSig] int get_FrameRate(out double pVal);
            [PreserveSig] int EnterBitmapGrabMode(double seekTime);
        }
    }
}

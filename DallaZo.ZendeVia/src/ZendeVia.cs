/*
 * Wraps one Lorvator zip reader created in the constructor, forwarding open, close, entry count,
 * entry lookup and content reads by index straight to it, and disposing it when this object is
 * disposed.
 */
using System;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using ICSharpCode.SharpZipLib.Zip;

namespace DallaZo
{
    public class ZendeVia : IDisposable
    {
        public Lorvator.Ane.Zip.LorvatorZip lorvatorZip;
        public ZendeVia()
        {
            this.lorvatorZip = new Lorvator.Ane.Zip.LorvatorZip();
        }
        private void DisposeManaged()
        {
            // Copies the field to a local so the null check and the Dispose call act on the same
            // reference.
            Lorvator.Ane.Zip.LorvatorZip zip = this.lorvatorZip;
            {
                if ((object)zip != null)
                {
                    zip.Dispose();
                }
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool OpenZipFile(string path)
        {
            return this.lorvatorZip.OpenZipFile(path);
        }
        public void CloseZipFile()
        {
            this.lorvatorZip.CloseZipFile();
        }
        public int GetFileCount()
        {
            return (int)this.lorvatorZip.GetFileCount();
        }
        public ZipEntry GetFileAt(int index)
        {
            return this.lorvatorZip.GetFileAt(index);
        }
        public byte[] GetFileContents(int index)
        {
            return this.lorvatorZip.GetFileContents(index);
        }
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With false nothing is released, because the only field held is the managed reader.
            if (disposing)
            {
                DisposeManaged();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed after cleanup so that a finalizer in a derived class does
            // not release resources a second time.
            GC.SuppressFinalize(this);
        }
    }
}

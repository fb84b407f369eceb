using System;
using System.IO;
using System.Threading;
using Lorvator.Remotes.Base;

namespace Lorvator.Remotes.Bootloader
{
    public class Bootloader
    {
       HIDRemoteBase device = null; 
       ManualResetEvent mre;
       Thread workerThread = null;
       LorvatorDevice _type;
       string _filename;

       public Bootloader()
        {
        }

       public void EnableBootLoader(LorvatorDevice type)
       {
           _type = type;
           device = new HIDRemoteBase(_type);
           if (!device.Open())
           {
               throw new Exception(_type.ToString() + " Device not found");
           }

           ProgressEventArgs e = new ProgressEventArgs();
           e.Progress = 10;
           e.Text = "Initializing Device";
           OnProgressEvent(this, e);
           device.EnableBootloader();
           DateTime start = DateTime.Now;
           TimeSpan delay = new TimeSpan(0, 0, 10);
           while (!device.Bootloader)
           {
               Thread.Sleep(50);
               System.Windows.Forms.Application.DoEvents();
               if (DateTime.Now - start > delay)
               {
                   throw new System.TimeoutException("Time-Out switching to Bootloader");
               }
           }
           Thread.Sleep(0);
           System.Windows.Forms.Application.DoEvents();
           device.GetBootloaderVersion();
        }

       public void ProgramDevice(string filename)
       {
           if (!File.Exists(filename))
           {
               throw new Exception("File: " + filename + " does not exist");
           }
           _filename = filename;
           mre = new ManualResetEvent(false);
           mre.Reset();
           workerThread = new Thread(new ThreadStart(FlashDevice));
           workerThread.Priority = ThreadPriority.Highest;
           workerThread.Start();
       }
       
       private void FlashDevice()
       {
          try
          {
          bool error = device.StartProgramming();
          if (!error)
          {
              throw new System.TimeoutException("Bootloader: Error wiping Flash Memory");
          }
           ProgressEventArgs e = new ProgressEventArgs();
           S19File f = new S19File(_filename);
           SRecord rec = null;
           int numLines = f.NumLines;
           int progcount = 10;
           int increment = Math.Max(1, numLines / 9);
           while (f.GetNextRecord(out rec) == S19File.GetRecordReturnCode.OK)
           {
               if (rec != null)
               {
                   error = device.SendData(rec);
               }
               if (!error)
               {
                   throw new System.TimeoutException("Timeout programming host");
               }
               if (f.CurrentLine % increment == 0)
               {
                   e.Progress = progcount;
                   e.Text = "Programming Device";
                   OnProgressEvent(this, e);
                   progcount = progcount + 9;
                   if (progcount > 100)
                   progcount=100;
               }
           }
           // Close input handle
           f.Close();
           e.Progress = 95;
           e.Text = "Resetting Device";
           OnProgressEvent(this, e);
           // Close successful
           device.EndProgramming();
           device.Reset();
           device.Close();
           device.Dispose();
           device = null;
           GC.Collect();
           e.Progress = 100;
           e.Text = "Complete";
           OnProgressEvent(this, e);
          }
          catch (Exception ex)
          {
              ProgressEventArgs err = new ProgressEventArgs();
              err.Text = ex.Message;
              OnProgressEvent(this, err);
          }
       }

        public void Close()
        {
            if (device != null)
            {
                device.Close();
            }
        }

        public void ProgramDevice(LorvatorDevice type, string filename)
        {
            if (!File.Exists(filename))
            {
                throw new Exception("File: " + filename + " does not exist");
            }
            _type = type;
            _filename = filename;
            mre = new ManualResetEvent(false);
            mre.Reset();
            workerThread = new Thread(new ThreadStart(ThreadProc));
            workerThread.Priority = ThreadPriority.Highest;
            workerThread.Start();
        }

        private void ThreadProc()
        {
            device = new HIDRemoteBase(_type);
            if (!device.Open())
            {
                ProgressEventArgs err = new ProgressEventArgs();
                err.Text = _type.ToString() + " Device not found";
                OnProgressEvent(this, err);
                return;
            }

            bool error = false;
            ProgressEventArgs e = new ProgressEventArgs();
            e.Progress = 10;
            e.Text = "Initializing Device";
            OnProgressEvent(this, e);
            if (!device.EnableBootloader())
            {
                DateTime start = DateTime.Now;
                TimeSpan delay = new TimeSpan(0, 0, 60);
                while (!device.Bootloader)
                {
                    Thread.Sleep(50);
                    System.Windows.Forms.Application.DoEvents();
                    if (DateTime.Now - start > delay)
                    {
                        OnProgressEvent(this, new ProgressEventArgs { Text = "Time-Out switching to Bootloader" });
                        return;
                    }
                }
            }
            Thread.Sleep(0);
            device.GetBootloaderVersion();

            error = device.StartProgramming();
            if (!error)
            {
                OnProgressEvent(this, new ProgressEventArgs { Text = "Bootloader: Error wiping Flash Memory" });
                return;
            }
            // open input handle
            S19File f = new S19File(_filename);
            SRecord rec = null;
            int numLines = f.NumLines;
            int progcount = 10;
            int increment = Math.Max(1, numLines / 9);
            while (f.GetNextRecord(out rec) == S19File.GetRecordReturnCode.OK)
            {
                if (rec != null)
                {
                    try
                    {
                        error = device.SendData(rec);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.ToString());
                        f.Close();
                        OnProgressEvent(this, new ProgressEventArgs { Text = ex.Message });
                        return;
                    }
                }

                if (!error)
                {
                    f.Close();
                    OnProgressEvent(this, new ProgressEventArgs { Text = "Timeout programming host" });
                    return;
                }
                if (f.CurrentLine % increment == 0)
                {
                    e.Progress = progcount;
                    e.Text = "Programming Device";
                    OnProgressEvent(this, e);
                    progcount = progcount + 9;
                    if (progcount > 100)
                        progcount = 100;
                }
            }
            // Close input handle
            f.Close();
            e.Progress = 95;
            e.Text = "Resetting Device";
            OnProgressEvent(this, e);
            // Close successful
            device.EndProgramming();
            device.Reset();
            device.Close();
            device.Dispose();
            device = null;
            GC.Collect();
            e.Progress = 100;
            e.Text = "Complete";
            OnProgressEvent(this, e);
            mre.Set();
        }

        public event ProgressEventHandler ProgressEvent;

        protected virtual void OnProgressEvent(object sender, ProgressEventArgs e)
        {
            if (ProgressEvent != null)
            {
                ProgressEvent(this, e);
            }
        }
    }
   

 public class ProgressEventArgs : EventArgs
    {
        private int progress;
        private string text;

        public int Progress 
        { 
            get
            {
                return progress;
            }
            set
            {
                progress = value;
            }
        
        }
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }
    }
}

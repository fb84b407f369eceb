/*
 * Watches WMI for disk drive instance events and turns each one into a WatchEventInformation
 * raised through the USBStatus event. WatchStart builds a query polled every three seconds and
 * subscribes DiskEventArrived, and WatchEnd stops that watcher. For USB disks, the handler maps
 * the event's PNP device ID to a drive letter through the logical-disk-to-partition links, then
 * compares it with Approved_PNPDeviceID to pick a status or message. The event is raised after
 * each arrival, with empty fields when the disk is not USB, and the handler clears the approved ID
 * when that device disappears.
 */
using System;
using System.Management;

namespace Lorvator.WizTeach.Licensing
{
	public class USBWatchEvent
	{
		private USB myUSB = new USB();

		public delegate void USBStatusHandler(object sender, WatchEventInformation e) ;
		public event USBStatusHandler USBStatus;
		
		protected virtual void OnUSBStatus(WatchEventInformation e)
		{
			if (USBStatus != null)
			{
				USBStatus( this, e);
			}
		}

		/// <summary>
		/// When empty, every USB disk event counts as approved; when set, only events for this PNP
		/// device ID still holding a drive letter lead to a rescan request, and it is cleared once
		/// that device has no drive letter.
		/// </summary>
		private string approved_PNPDeviceID = "";

		public string Approved_PNPDeviceID
		{
			get { return approved_PNPDeviceID; }
			set { approved_PNPDeviceID = value; }
		}

		private ManagementEventWatcher w;
		private bool bStart = false;

		public bool Start 
		{
			get { return bStart; }
			set { bStart = value; }
		}

		public void WatchStart() {
			ManagementOperationObserver observer = new ManagementOperationObserver();
			ManagementScope scope = new ManagementScope(@"root\CIMV2");
			scope.Options.EnablePrivileges = true;
			
			try {
				WqlEventQuery q = new WqlEventQuery();
				q.EventClassName = "__InstanceOperationEvent";
				// WMI polls for instance changes every three seconds, so an event can lag the
				// physical insert or removal by up to that long.
				q.WithinInterval = new TimeSpan(0,0,3);
				q.Condition = @"TargetInstance ISA 'Win32_DiskDrive'";
				w = new ManagementEventWatcher(scope, q);
				w.EventArrived += new EventArrivedEventHandler(this.DiskEventArrived);
				w.Start();
			} catch (Exception e) {
				System.Console.WriteLine(e.Message);
			}
		}

		public void WatchEnd() {
			try {
				if (w != null) { w.Stop(); }
			} catch {
			}
		}

		private void DiskEventArrived(object sender, EventArrivedEventArgs e) {
			// Fields start empty so listeners can tell which of Status or OtherMessage the
			// branches below set; WizTeachMessage stays empty throughout this handler.
			WatchEventInformation watchEventInformation = new WatchEventInformation();
			watchEventInformation.Status = "";
			watchEventInformation.WizTeachMessage = "";
			watchEventInformation.OtherMessage = "";

			try {
				string strPNPDeviceID = "";
				USBInformation usbDrive = new USBInformation();
				
				PropertyData pd = e.NewEvent.Properties["TargetInstance"];
				if (pd != null) {

					ManagementBaseObject mbo = pd.Value as ManagementBaseObject;
					
					if (mbo.Properties["InterfaceType"].Value.ToString() == "USB") {
						strPNPDeviceID = mbo["PNPDeviceID"].ToString();
						string[] arrDependentID;
						string strDeviceID = "";
						string strDepdDrive = "";
					
						// Each Win32_LogicalDiskToPartition row links a partition (Antecedent) to
						// a logical disk (Dependent); the quoted values supply the partition ID
						// and the drive letter.
						ManagementObjectSearcher q = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDiskToPartition");
						
						foreach (ManagementObject disk in q.Get()) {
							arrDependentID = null;
							strDepdDrive = myUSB.getValueInQuotes(disk["Dependent"].ToString()); 
						
							string strAntecedentID = myUSB.getValueInQuotes(disk["Antecedent"].ToString());
							arrDependentID = strAntecedentID.Split(',');
							// For a partition ID of "Disk #1, Partition #0", the first comma part
							// is "Disk #1"; removing its first six characters leaves "1", which is
							// then matched against \\.\PHYSICALDRIVE1.
							strDeviceID = arrDependentID[0].Remove(0,6).Trim();

							ManagementObjectSearcher q1 = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
						
							// A drive matches only when its name, USB interface and PNP ID all
							// agree with the event; each match replaces usbDrive with the lookup
							// for that drive letter, so the last matching partition wins.
							foreach (ManagementObject disk1 in q1.Get()) {
								if (
									((disk1["Name"]).ToString() == (@"\\.\PHYSICALDRIVE" + strDeviceID))
									&
									((disk1["InterfaceType"]).ToString() == "USB")
									&&
									(strPNPDeviceID == disk1["PNPDeviceID"].ToString())
									)
								{
									usbDrive = myUSB.getSerialNumberFromDriveLetter(strDepdDrive);

								}
							}
						}

						// bEvent hands the choice to the final check below. With no approved ID
						// every USB event goes there; with one, only the approved device that
						// still has a drive letter does.
						bool bEvent = false;
						if (approved_PNPDeviceID.Length > 0) {
							if (strPNPDeviceID == approved_PNPDeviceID) {
								if (usbDrive.DriveLetter != "") {
									bEvent = true;
								} else {
									//device removed
									approved_PNPDeviceID = "";
									watchEventInformation.Status = "Ejected";
								}
							} else if (usbDrive.DriveLetter != "") {
								if (usbDrive.IsWizTeachDisk) {
									watchEventInformation.Status = "please_rescan";
								} else {
									watchEventInformation.OtherMessage = "Other USB Device is NOT a WizTeach Key!";
								}
							} else {
								watchEventInformation.OtherMessage = "Other USB Device has been ejected!";
							}
						} else {
							bEvent = true;
						}

						if (bEvent) {
							if (usbDrive.DriveLetter != "") {
								watchEventInformation.Status = "please_rescan";
							} else {
								watchEventInformation.OtherMessage = "Other USB Device has been ejected!";
							}
						}
					}
				}
			} catch (ManagementException ex) {
				// Only WMI errors are caught here; their text goes into OtherMessage and the event
				// is still raised below.
				watchEventInformation.OtherMessage = ex.Message.ToString();
			}
			
			OnUSBStatus(watchEventInformation);
		}
	}
}

namespace UsbLibrary
{
    /// <summary>
    /// Represents a HID input report. Should be implemented in device specific descendant to parse the data into a more usable form.
    /// </summary>
    public abstract class InputReport : Report
    {
        /// <summary>
        /// Create a new <see cref="InputReport"/> instance. 
        /// </summary>
        /// <param name="oDev">The <see cref="HIDDevice"/> instance that geenrated this report.</param>
        public InputReport(HIDDevice oDev)
            : base(oDev) { }

        /// <summary>
        /// Sets the buffer with new data and processes it.
        /// </summary>
        /// <param name="arrData">The new data for this <see cref="Report"/> instance.</param>
        /// <returns>true if the data was successfully processed, false otherwise.</returns>
        public bool SetData(byte[] arrData)
        {
            // The buffer is replaced before processing, so a descendant's ProcessData always sees
            // the new bytes; a false result still leaves them stored.
            SetBuffer(arrData);
            return ProcessData();
        }

        /// <summary>
        /// Retrieves the data that was received from the device.
        /// </summary>
        /// <returns>A byte array that has no embedded structure.</returns>
        public abstract byte[] GetData();

        /// <summary>
        /// Processes the data held in the buffer. The default implementation returns true.
        /// </summary>
        /// <returns>true if the data was successfully processed, false otherwise.</returns>
        protected virtual bool ProcessData()
        {
            // Descendants that need no parsing can rely on this and accept any buffer, including
            // an empty one.
            return true;
        }
    }
}

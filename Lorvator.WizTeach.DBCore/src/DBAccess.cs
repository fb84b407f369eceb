/*
 * Reads and writes a SQL Server database of product keys, the tools and topics each key licenses,
 * key batches, installations, user registrations and referrals. It first gets its connection
 * string from a DES-encrypted, Base64 text file on the local disk. SaveRegKey turns the chosen
 * server settings into XML with CreateXML, encrypts it with EncryptString and writes the file.
 * StartRegKey reverses that path through DecryptString and ReadXML and caches the resulting
 * connection string, which getSQLConn hands to every query method, loading it on first use. The
 * query methods each build and open their own SqlConnection, and most pass any key or serial
 * through CleanKey first, so lookups match values stored in upper case with no dashes or spaces.
 * Failures come back in one of three ways: an "OK" or "ERROR: ..." status string, a sentinel
 * result such as null, -1, 0 or "ERROR", or an ApplicationException wrapping the SqlException
 * text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Management;
using System.Xml;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Lorvator.WizTeach.DBCore
{
    /// <summary>
    /// Each instance keeps its own cached connection string and parsed settings, so a newly created
    /// DBAccess reads and decrypts the settings file again on its first query.
    /// </summary>
    public class DBAccess
    {
        /// <summary>
        /// Fixed location of the encrypted settings file; StartRegKey reads its first line, and
        /// SaveRegKey deletes and rewrites it.
        /// </summary>
        string _WizTeachAccessDBFile = @"C:\WizTeachAccessDB.txt";
        /// <summary>
        /// Cached connection string; the empty string means "not loaded yet", which is the test
        /// getSQLConn uses. It is set either by a successful StartRegKey or directly by SaveRegKey,
        /// and it stays empty if the file is missing or fails to parse, so each later getSQLConn
        /// call tries the file again.
        /// </summary>
        string _SQLConnectionString_Key = "";

        #region members

        /// <summary>
        /// These six fields are filled as a side effect of ReadXML. A field stays "" when its XML
        /// element was written empty, because ReadXML only reads text when the reader lands on a
        /// Text node.
        /// </summary>
        private string sQLServerName_Key = "";
        private string sQLDatabase_Key = "";
        private string trusted = "";
        private string userName = "";
        private string indianaJones = "";
        private string password = "";

        /// <summary>
        /// The same eight bytes serve as both the DES key and the IV in EncryptString and
        /// DecryptString; eight bytes is the DES key and block size. A file written with one key
        /// can only be read back with the same bytes here.
        /// </summary>
        private byte[] sKey = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
        /// <summary>
        /// Reassigned with a new DESCryptoServiceProvider on every EncryptString or DecryptString
        /// call, so no cipher state carries over between calls.
        /// </summary>
        private SymmetricAlgorithm mCSP;

        #endregion

        #region properties

        public string SQLServerName_Key
        {
            get { return sQLServerName_Key; }
            set { sQLServerName_Key = value; }
        }

        public string SQLDatabase_Key
        {
            get { return sQLDatabase_Key; }
            set { sQLDatabase_Key = value; }
        }

        public string Trusted
        {
            get { return trusted; }
            set { trusted = value; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public string IndianaJones
        {
            get { return indianaJones; }
            set { indianaJones = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        #endregion Props

        /// <summary>
        /// Turns text into one Base64 line: the UTF-8 bytes are pushed through a DES encryptor into
        /// a MemoryStream, and the collected ciphertext is Base64-encoded. Because Base64 contains
        /// no line breaks, SaveRegKey can write the result with WriteLine and StartRegKey can read
        /// it back with a single ReadLine.
        /// </summary>
        private string EncryptString(string Value)
        {
            mCSP = new DESCryptoServiceProvider();
            mCSP.Key = sKey;
            mCSP.IV = sKey;
            ICryptoTransform ct = mCSP.CreateEncryptor(mCSP.Key, mCSP.IV);
            MemoryStream ms;
            CryptoStream cs;
            byte[] byt = System.Text.Encoding.UTF8.GetBytes(Value);
            ms = new MemoryStream();
            cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
            cs.Write(byt, 0, byt.Length);
            // FlushFinalBlock pads and writes the last cipher block; without it the MemoryStream
            // would be missing the final block and the text could not be decrypted. ms.ToArray
            // still works after cs.Close has closed the underlying MemoryStream.
            cs.FlushFinalBlock();
            cs.Close();
            return Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>
        /// Inverse of EncryptString: Base64-decodes, DES-decrypts with the same key and IV, and
        /// reads the plaintext as UTF-8. Malformed Base64 throws FormatException, and a wrong key
        /// or damaged data typically fails on padding with a CryptographicException. StartRegKey's
        /// catch turns either into its corruption status.
        /// </summary>
        private string DecryptString(string Value)
        {
            mCSP = new DESCryptoServiceProvider();
            mCSP.Key = sKey;
            mCSP.IV = sKey;
            ICryptoTransform ct = mCSP.CreateDecryptor(mCSP.Key, mCSP.IV);
            MemoryStream ms;
            CryptoStream cs;
            byte[] byt = Convert.FromBase64String(Value);
            ms = new MemoryStream();
            cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
            cs.Write(byt, 0, byt.Length);
            cs.FlushFinalBlock();
            cs.Close();
            return System.Text.Encoding.UTF8.GetString(ms.ToArray());
        }

        /// <summary>
        /// Lazily loads the connection string the first time it is needed. The status returned by
        /// StartRegKey is ignored here. If loading fails, the empty string is returned and the
        /// caller's subsequent SqlConnection.Open is where the failure shows up.
        /// </summary>
        public string getSQLConn()
        {
            if (_SQLConnectionString_Key == "")
                StartRegKey();

            return _SQLConnectionString_Key;
        }

        /// <summary>
        /// Runs arbitrary SQL text and returns every result set it produces. Any exception,
        /// including an open or query failure, makes the method return null, so callers must test
        /// for null rather than catch. The pName argument plays no part in the query.
        /// </summary>
        public DataSet GetDataSet(string pName, string pSQL)
        {
            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                // A freshly constructed SqlConnection always starts Closed, so this check always
                // opens it; the same guard pattern recurs in every method below.
                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                string sql = pSQL;

                SqlDataAdapter da = new SqlDataAdapter(sql, cnx);
                DataSet ds = new DataSet();
                da.Fill(ds);

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();

                return ds;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same flow as GetDataSet, but only the first table is returned. A statement that yields
        /// no result set leaves ds.Tables empty, so Tables[0] throws and the catch turns that into
        /// null as well.
        /// </summary>
        public DataTable GetDataTable(string pName, string pSQL)
        {
            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                string sql = pSQL;

                SqlDataAdapter da = new SqlDataAdapter(sql, cnx);
                DataSet ds = new DataSet();
                da.Fill(ds);

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();

                return ds.Tables[0];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Executes a non-query statement and reports the outcome as text: "OK" on success, or the
        /// formatted SqlException details. The affected-row count is discarded, so "OK" also covers
        /// an UPDATE or DELETE that matched nothing. Only SqlException is caught, so any other
        /// exception escapes to the caller.
        /// </summary>
        public string ExecuteNonQuery(string pSQL)
        {
            string oStatus = "";

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlCommand cmd = new SqlCommand(pSQL, cnx);

                cmd.ExecuteNonQuery();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();

                oStatus = "OK";

            }
            catch (SqlException Ex)
            {
                // The message packs Message, Source, State and Procedure on separate lines,
                // followed by a fixed instruction to contact an administrator; TestConnection
                // builds exactly the same text.
                oStatus = @"Message: " + Ex.Message + "\nSource: " + Ex.Source + "\nState: " + Ex.State + "\nProcedure: " + Ex.Procedure + "\n";
                oStatus = oStatus + "\n\nAn exception occurred. Please contact your system administrator.";
            }

            return oStatus;
        }

        /// <summary>
        /// Checks arbitrary connection settings without touching the cached connection string or
        /// the settings file. For pTrusted true, server S and database D it opens
        /// "Server=S;Database=D;Integrated Security=True;". Otherwise it uses a SQL login string
        /// with user, password and a 4096-byte packet size. The arguments are concatenated into the
        /// string as given.
        /// </summary>
        public string TestConnection(bool pTrusted, string pServer_Key, string pDatabase_Key, string pUser, string pPwd)
        {
            string strCon = "";
            if (pTrusted)
            {
                strCon = "Server=" + pServer_Key + ";Database=" + pDatabase_Key + ";Integrated Security=True;";
            }
            else
            {
                strCon = "data source=" + pServer_Key + ";initial catalog=" + pDatabase_Key + ";persist security info=False;user id=" + pUser + ";Password=" + pPwd + ";packet size=4096";
            }

            string strStatus = "";
            try
            {
                SqlConnection cnx = new SqlConnection(strCon);
                cnx.Open();
                cnx.Close();
                // The success text includes the database name, so callers can show it directly;
                // any other result starts with "Message:".
                strStatus = "SQL Connection to " + pDatabase_Key + " - OK!";
            }
            catch (SqlException Ex)
            {
                strStatus = @"Message: " + Ex.Message + "\nSource: " + Ex.Source + "\nState: " + Ex.State + "\nProcedure: " + Ex.Procedure + "\n";
                strStatus = strStatus + "\n\nAn exception occurred. Please contact your system administrator.";
            }

            return strStatus;
        }

        /// <summary>
        /// Parses the decrypted settings XML, which must follow exactly the element order CreateXML
        /// writes: three wrapper elements, then server, database, Trusted, UserName, Password and
        /// DateTimeStamp. Any deviation, such as a missing element or a different order, throws
        /// inside ReadStartElement. The catch reports that as corruption. Fields parsed before the
        /// failure keep their new values.
        /// </summary>
        private string ReadXML(string pXML)
        {
            string objX = "";
            try
            {
                // With XmlNodeType.Document this XmlTextReader overload treats pXML as the XML
                // text itself, not as a file name or URL.
                XmlTextReader xr = new XmlTextReader(pXML, XmlNodeType.Document, null);
                // Prohibiting DTDs and clearing the resolver makes a DOCTYPE in the decrypted text
                // raise an exception instead of being processed, and stops any external resource
                // from being fetched.
                xr.DtdProcessing = DtdProcessing.Prohibit;
                xr.XmlResolver = null;
                xr.Read();
                xr.ReadStartElement("lorvator");
                xr.ReadStartElement("wizteach");
                xr.ReadStartElement("SQLConnection");

                xr.ReadStartElement("SQLServerName_Key");
                // CreateXML writes an empty value as a self-closing element; for example, a blank
                // UserName in a trusted setup. After ReadStartElement consumes such an element,
                // the reader already sits on the next element, not on Text. Skipping ReadString
                // and ReadEndElement in that case keeps the next ReadStartElement aligned.
                if (xr.NodeType.ToString() == "Text")
                {
                    sQLServerName_Key = xr.ReadString();
                    xr.ReadEndElement();
                }

                xr.ReadStartElement("SQLDatabase_Key");
                if (xr.NodeType.ToString() == "Text")
                {
                    sQLDatabase_Key = xr.ReadString();
                    xr.ReadEndElement();
                }

                xr.ReadStartElement("Trusted");
                if (xr.NodeType.ToString() == "Text")
                {
                    trusted = xr.ReadString();
                    xr.ReadEndElement();
                }

                xr.ReadStartElement("UserName");
                if (xr.NodeType.ToString() == "Text")
                {
                    userName = xr.ReadString();
                    xr.ReadEndElement();
                }

                xr.ReadStartElement("Password");
                if (xr.NodeType.ToString() == "Text")
                {
                    password = xr.ReadString();
                    xr.ReadEndElement();
                }

                // Only the presence of DateTimeStamp is checked; its content is never read, and
                // the reader is closed right after.
                xr.ReadStartElement("DateTimeStamp");

                xr.Close();
                objX = "OK";
            }
            catch
            {
                // Every parse failure yields this one string, so StartRegKey only needs to test
                // the result for "OK".
                objX = "Error: File Is Corruption!";
            }

            return objX;
        }

        /// <summary>
        /// Loads the cached connection string from the settings file and returns "OK" or an error
        /// text naming the file. On any failure the cached string is left as it was, so an earlier
        /// value survives a later bad read.
        /// </summary>
        public string StartRegKey()
        {
            string strSts = "";

            if (File.Exists(_WizTeachAccessDBFile))
            {
                try
                {
                    TextReader trdr = new StreamReader(_WizTeachAccessDBFile);
                    // Only the first line is read, matching the single Base64 line that SaveRegKey
                    // writes with WriteLine.
                    string strReadEnrypt = trdr.ReadLine();
                    trdr.Close();

                    string strReadDecrypt = DecryptString(strReadEnrypt);

                    string strReadKey = strReadDecrypt;
                    // A decrypted text equal to this fixed string is rejected as corrupt without
                    // being parsed as XML.
                    if (strReadKey == "hackerwhatareyoudoing?")
                    {
                        strSts = "Error: File Is Corruption..." + _WizTeachAccessDBFile;
                    }
                    else
                    {
                        strSts = ReadXML(strReadKey);
                    }

                    if (strSts == "OK")
                    {
                        // Trusted is compared case-insensitively against "true", which accepts the
                        // "True" written by CreateXML. Any other value, including an empty one,
                        // selects the SQL-login form. Unlike the string SaveRegKey builds, this
                        // SQL-login form carries no packet size setting.
                        if (trusted.ToLower() == "true")
                            _SQLConnectionString_Key = "Server=" + sQLServerName_Key + ";Database=" + sQLDatabase_Key + ";Integrated Security=True;";
                        else
                            _SQLConnectionString_Key = "data source=" + sQLServerName_Key + ";initial catalog=" + sQLDatabase_Key + ";persist security info=False;user id=" + userName + ";Password=" + password;
                    }
                }
                catch
                {
                    // Covers file I/O errors, Base64 errors and decryption errors alike, all
                    // reported with the same corruption message plus the file path.
                    strSts = "Error: File Is Corruption..." + _WizTeachAccessDBFile;
                }
            }
            else
            {
                strSts = "Error: File Not Found..." + _WizTeachAccessDBFile;
            }

            return strSts;
        }

        /// <summary>
        /// Produces the settings XML that ReadXML parses, returned as a string with no XML
        /// declaration because WriteStartDocument is never called. The version attribute on the
        /// second wrapper is ignored by ReadXML's ReadStartElement. Adding, removing or reordering
        /// elements here requires the matching change in ReadXML, or saved files will read back as
        /// corrupt.
        /// </summary>
        private string CreateXML(bool pTrusted, string pServer_Key, string pDatabase_Key, string pUser, string pPwd)
        {
            StringBuilder sb = new StringBuilder();
            XmlTextWriter xr = new XmlTextWriter(new StringWriter(sb));

            xr.WriteStartElement("lorvator");
            xr.WriteStartElement("wizteach");
            xr.WriteAttributeString("version", "2.0");
            xr.WriteStartElement("SQLConnection");

            DateTime strTM = DateTime.Now;
            // The stamp is built from the day number, the abbreviated month name, the year and
            // ToLongTimeString. The month name and time format follow the current culture.
            string strD = strTM.Day + " " + strTM.ToString("MMM") + " " + strTM.Year + " " + strTM.ToLongTimeString();
            string strT = "";
            // Stored as "True" or "False"; StartRegKey lower-cases the value before comparing it
            // with "true".
            if (pTrusted)
                strT = "True";
            else
                strT = "False";

            xr.WriteElementString("SQLServerName_Key", pServer_Key);
            xr.WriteElementString("SQLDatabase_Key", pDatabase_Key);
            xr.WriteElementString("Trusted", strT);
            xr.WriteElementString("UserName", pUser);
            xr.WriteElementString("Password", pPwd);
            xr.WriteElementString("DateTimeStamp", strD);

            xr.WriteEndElement();
            xr.WriteEndElement();
            xr.WriteEndElement();

            xr.Flush();
            xr.Close();

            return sb.ToString();
        }

        /// <summary>
        /// Saves new connection settings. The cached connection string is replaced first, so this
        /// instance uses the new settings even if writing the file fails afterwards. The method
        /// returns InsertLoginLog's status ("OK" on success), which means a save also proves the
        /// new settings can reach the database. Any exception is returned as its message text.
        /// </summary>
        public string SaveRegKey(bool pTrusted, string pServer_Key, string pDatabase_Key, string pUser, string pPwd, string pMACAddress)
        {
            string strSts = "";

            if (pTrusted)
                _SQLConnectionString_Key = "Server=" + pServer_Key + ";Database=" + pDatabase_Key + ";Integrated Security=True;";
            else
                _SQLConnectionString_Key = "data source=" + pServer_Key + ";initial catalog=" + pDatabase_Key + ";persist security info=False;user id=" + pUser + ";Password=" + pPwd + ";packet size=4096";

            try
            {
                // The old file is deleted rather than overwritten. A StreamWriter cannot open a
                // file with the Hidden attribute for overwriting, and the previous save set that
                // attribute.
                if (File.Exists(_WizTeachAccessDBFile))
                    File.Delete(_WizTeachAccessDBFile);

                TextWriter twrt = new StreamWriter(_WizTeachAccessDBFile);

                string strWriteKey = CreateXML(pTrusted, pServer_Key, pDatabase_Key, pUser, pPwd);
                string strWriteEncrypt = EncryptString(strWriteKey);
                twrt.WriteLine(strWriteEncrypt);
                twrt.Close();

                // Grants the local Users group full control, so other Windows accounts on the
                // machine can read and later replace the file.
                FileSecurity fSecurity = File.GetAccessControl(_WizTeachAccessDBFile);
                fSecurity.AddAccessRule(new FileSystemAccessRule("BUILTIN\\Users", FileSystemRights.FullControl, AccessControlType.Allow));
                File.SetAccessControl(_WizTeachAccessDBFile, fSecurity);
                // Hidden is ORed into the existing attributes so any that are already set are
                // kept.
                File.SetAttributes(_WizTeachAccessDBFile, File.GetAttributes(_WizTeachAccessDBFile) | FileAttributes.Hidden);

                WindowsIdentity wUser = WindowsIdentity.GetCurrent();
                string MachineUserID = wUser.Name.ToString();

                // Uses the just-cached connection string. If the database cannot be reached,
                // InsertLoginLog's Open throws outside its own try, and the catch below returns
                // the exception message even though the file has already been written.
                strSts = InsertLoginLog(pUser, MachineUserID, pMACAddress, "Key");
            }
            catch (Exception ex)
            {
                strSts = ex.Message.ToString();
            }

            return strSts;
        }

        /// <summary>
        /// Writes one login-log row through a parameterized INSERT ... SELECT; null arguments are
        /// stored as empty strings. The Open call sits outside the try, so a connection failure
        /// propagates to the caller, while a failed INSERT comes back as "ERROR: " plus the
        /// exception text.
        /// </summary>
        private string InsertLoginLog(string pUserName, string pMachineUserID, string pMACAddress, string pStatus)
        {
            string sStatus = "";
            string strSQL = "insert into a_tbl_Login_Logging (UserName, MachineUserID, MacAddress, Status) select @UserName, @MachineUserID, @MacAddress, @Status";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.Parameters.AddWithValue("@UserName", pUserName ?? "");
            cmd.Parameters.AddWithValue("@MachineUserID", pMachineUserID ?? "");
            cmd.Parameters.AddWithValue("@MacAddress", pMACAddress ?? "");
            cmd.Parameters.AddWithValue("@Status", pStatus ?? "");
            if (cnx.State == ConnectionState.Closed)
                cnx.Open();
            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }
            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Reads the Counter column of the row with ID 1. If no row matches, ExecuteScalar returns
        /// null and Convert.ToInt64 yields 0. A NULL column value or a query error leaves the
        /// initial -1. A failure to open the connection is not caught here.
        /// </summary>
        public long GetCounter()
        {
            long lVal = -1;

            string strSQL = "select Counter from a_tbl_Counter where ID=1";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.Text;

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();

            try
            {
                lVal = Convert.ToInt64(cmd.ExecuteScalar());
            }
            catch
            {
            }

            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return lVal;
        }

        /// <summary>
        /// Normalises keys and serials before they are stored or compared: upper-case, then dashes
        /// and spaces removed, then whitespace trimmed from both ends. For example, "ab-cd 12\t"
        /// becomes "AB-CD 12\t", then "ABCD 12\t", then "ABCD12\t", then "ABCD12". A null argument
        /// throws a NullReferenceException at ToUpper.
        /// </summary>
        public string CleanKey(string pKey)
        {
            pKey = pKey.ToUpper();
            pKey = pKey.Replace("-", "");
            pKey = pKey.Replace(" ", "");
            pKey = pKey.Replace("  ", "");
            pKey = pKey.Trim();

            return pKey;
        }

        /// <summary>
        /// Extends a key by 365 days from now and sets DateOption to 2 and DayTrial to 365. The
        /// expiry is sent as text in "dd MMM yyyy" form, formatted in the current culture, and SQL
        /// Server must convert it to a date. "OK" is returned even if no row has that key.
        /// </summary>
        public string UpdateProductKey_NewExpiryDate(string pProductKey)
        {
            string sStatus = "";

            pProductKey = CleanKey(pProductKey);

            DateTime dOldDate = DateTime.Now;
            DateTime dNewDate = dOldDate.AddDays(365);
           
            string strSQL = "update a_tbl_ProductKeys set DateOption=2, DayTrial=365, ExpiryDate=@ExpiryDate where ProductKey=@ProductKey";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.Parameters.AddWithValue("@ExpiryDate", dNewDate.ToString("dd MMM yyyy"));
            cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();
            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }
            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Creates a product key through a stored procedure, recording the current Windows user,
        /// and then marks the listed tools and topics as licensed on the same open connection.
        /// CommandTimeout 0 means the procedure may run without time limit. No transaction wraps
        /// the steps, so each statement that succeeds stays committed even if a later one fails.
        /// </summary>
        public string InsertProductKey(string pProductKey, string pDevice, string pAccountNo, int pPartnerCode, int pDateOption, string pExpiryDate, int pDayTrial, int pNumberOfLicenses, List<byte> pTools, List<byte> pTopics)
        {
            string sStatus = "";

            pProductKey = CleanKey(pProductKey);

            WindowsIdentity wUser = WindowsIdentity.GetCurrent();
            string MachineUserID = wUser.Name.ToString();

            string strSQL = "a_sp_Insert_ProductKey";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandTimeout = 0;
            cmd.Parameters.AddWithValue("@ProductKey", pProductKey);
            cmd.Parameters.AddWithValue("@Device", pDevice);
            cmd.Parameters.AddWithValue("@AccountNo", pAccountNo);
            cmd.Parameters.AddWithValue("@PartnerCode", pPartnerCode);
            cmd.Parameters.AddWithValue("@DateOption", pDateOption);
            cmd.Parameters.AddWithValue("@ExpiryDate", pExpiryDate);
            cmd.Parameters.AddWithValue("@DayTrial", pDayTrial);
            cmd.Parameters.AddWithValue("@NumberOfLicenses", pNumberOfLicenses);
            cmd.Parameters.AddWithValue("@UserID_Workstation", MachineUserID);

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();

            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }

            // The tool and topic updates run only if the stored procedure succeeded. pTools and
            // pTopics must then be non-null, or Count throws.
            if (sStatus == "OK")
            {
                for (int i = 0; i < pTools.Count; i++)
                {
                    strSQL = "update a_tbl_ProductKey_Tools set Licensed=1 where ProductKey=@ProductKey and ToolID=XQX1XAX5X";
                    // The marker is replaced by the decimal byte value, so tool 7 gives
                    // "ToolID=7". Being a byte, the ID is always a number from 0 to 255. Only
                    // existing rows are updated, and an ID with no row is passed over silently
                    // because the affected-row count is not checked.
                    strSQL = strSQL.Replace("XQX1XAX5X", pTools[i].ToString());
                    strSQLEx = strSQL;
                    cmd = new SqlCommand(strSQLEx, cnx);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@ProductKey", pProductKey);
                    try
                    {
                        cmd.ExecuteNonQuery();
                        sStatus = "OK";
                    }
                    catch (SqlException Ex)
                    {
                        sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
                        // Stops the remaining tool updates after the first failure.
                        break;
                    }
                }

                for (int i = 0; i < pTopics.Count; i++)
                {
                    strSQL = "update a_tbl_ProductKey_Topics set Licensed=1 where ProductKey=@ProductKey and TopicID=XQX1XAX5X";
                    strSQL = strSQL.Replace("XQX1XAX5X", pTopics[i].ToString());
                    strSQLEx = strSQL;
                    cmd = new SqlCommand(strSQLEx, cnx);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@ProductKey", pProductKey);
                    try
                    {
                        cmd.ExecuteNonQuery();
                        sStatus = "OK";
                    }
                    catch (SqlException Ex)
                    {
                        sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
                        break;
                    }
                }
            }

            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Stored-procedure call that links a new key to an original key and drive serial. Both
        /// keys are cleaned, but the serial is passed exactly as given.
        /// </summary>
        public string InsertProductKeyWithDuplicateInfo(string pOriginalHDDSerial, string pOriginalProductKey, string pNewProductKey)
        {
            string sStatus = "";

            pOriginalProductKey = CleanKey(pOriginalProductKey);
            pNewProductKey = CleanKey(pNewProductKey);

            string strSQL = "a_sp_Insert_ProductKeyWithDuplicateInfo";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandTimeout = 0;
            cmd.Parameters.AddWithValue("@OriginalHDDSerial", pOriginalHDDSerial);
            cmd.Parameters.AddWithValue("@OriginalProductKey", pOriginalProductKey);
            cmd.Parameters.AddWithValue("@NewProductKey", pNewProductKey);

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();

            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }

            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Stores contact details against a key. The checksum argument must equal a fixed constant,
        /// or the method returns an error before touching the database. The key is then cleaned,
        /// and an empty result is rejected. Both rejections happen before any connection is opened.
        /// </summary>
        public string UpdateProductKeyWithDetails(string pProductKey, string pFirstName, string pLastName, string pEmailAddress, string pOrganisation_CompanyName, string pOrganisation_Company_Address, string pDepartment, string pContactNumber, string pPinCodeCheckSum)
        {
            string sStatus = "";

            if (pPinCodeCheckSum != "PINCODE_CHECKSUM_PLACEHOLDER")
            {
                sStatus = "ERROR: Invalid PinCode CheckSum!";
                return sStatus;
            }

            pProductKey = CleanKey(pProductKey);
            if (pProductKey == "")
            {
                sStatus = "ERROR: Invalid Serial Number!";
                return sStatus;
            }

            string strSQL = "a_sp_UpdateProductKeyWithDetails";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@ProductKey", pProductKey);
            cmd.Parameters.AddWithValue("@FirstName", pFirstName);
            cmd.Parameters.AddWithValue("@LastName", pLastName);
            cmd.Parameters.AddWithValue("@EmailAddress", pEmailAddress);
            cmd.Parameters.AddWithValue("@Organisation_CompanyName", pOrganisation_CompanyName);
            cmd.Parameters.AddWithValue("@Organisation_Company_Address", pOrganisation_Company_Address);
            cmd.Parameters.AddWithValue("@Department", pDepartment);
            cmd.Parameters.AddWithValue("@ContactNumber", pContactNumber);

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();

            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }

            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Returns every key listed in the batch, in whatever order SQL Server returns them. A
        /// SqlException is rethrown as an ApplicationException carrying its full text; a null batch
        /// name is queried as "".
        /// </summary>
        private List<string> Get_ProductKeys_From_Batch(string pBatchName)
        {
            List<string> pProductKeys = new List<string>();
            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select ProductKey from a_tbl_Batch_ProductKeys where BatchName=@BatchName";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@BatchName", pBatchName ?? "");

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    pProductKeys.Add(Convert.ToString(dr["ProductKey"]));
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return pProductKeys;
        }

        /// <summary>
        /// For every key in the batch, first clears Licensed on all of its tool rows, then sets
        /// Licensed to 1 for each ID in pTools, so afterwards exactly the listed tools are licensed
        /// for keys that have those rows. The returned status is that of the last statement run; a
        /// batch with no keys returns "". The key list is read on its own connection before this
        /// one opens.
        /// </summary>
        public string UpdateTools_From_Batch(string pBatchName, List<byte> pTools)
        {
            string sStatus = "";

            List<string> pProductKeys = Get_ProductKeys_From_Batch(pBatchName);
            SqlConnection cnx = new SqlConnection(getSQLConn());
            if (cnx.State == ConnectionState.Closed)
                cnx.Open();

            for (int i = 0; i < pProductKeys.Count; i++)
            {
                string strSQL = "update a_tbl_ProductKey_Tools set Licensed=0 where ProductKey=@ProductKey";
                string strSQLEx = strSQL;
                SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKeys[i].ToString());

                try
                {
                    cmd.ExecuteNonQuery();
                    sStatus = "OK";
                }
                catch (SqlException Ex)
                {
                    sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
                    // A failed clearing step ends the whole batch loop, leaving later keys
                    // untouched.
                    break;
                }

                if (sStatus == "OK")
                {
                    for (int j = 0; j < pTools.Count; j++)
                    {
                        strSQL = "update a_tbl_ProductKey_Tools set Licensed=1 where ProductKey=@ProductKey and ToolID=XQX1XAX5X";
                        strSQL = strSQL.Replace("XQX1XAX5X", pTools[j].ToString());
                        strSQLEx = strSQL;
                        cmd = new SqlCommand(strSQLEx, cnx);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@ProductKey", pProductKeys[i].ToString());

                        try
                        {
                            cmd.ExecuteNonQuery();
                            sStatus = "OK";
                        }
                        catch (SqlException Ex)
                        {
                            sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
                            // This break leaves only the tool loop for the current key; the outer
                            // loop still moves on to the next key.
                            break;
                        }
                    }
                }
            }

            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Returns the IDs of tool rows whose Licensed value is 1, in ToolID order. A NULL Licensed
        /// counts as 0. A ToolID above 255 would make Convert.ToByte throw an OverflowException,
        /// which is not caught here because only SqlException is handled.
        /// </summary>
        public List<byte> Get_Tools(string pProductKey)
        {
            List<byte> pTools = new List<byte>();

            pProductKey = CleanKey(pProductKey);

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_ProductKey_Tools where ProductKey=@ProductKey order by ToolID";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                int iLic = 0;
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    iLic = 0;
                    if (dr["Licensed"] != DBNull.Value)
                    {
                        iLic = Convert.ToInt32(dr["Licensed"]);
                    }
                    if (iLic == 1)
                        pTools.Add(Convert.ToByte(dr["ToolID"])); 
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return pTools;
        }

        /// <summary>
        /// Returns an XML string with a Tools root and one Tool element per joined row, carrying
        /// ToolID, Description and Licensed as 0 or 1. Tools whose description is blank or 'Unused'
        /// are left out. Unlike Get_Tools, unlicensed rows are included, and a key with no rows
        /// yields an empty Tools element.
        /// </summary>
        public string Get_ToolsXml(string pProductKey)
        {
            pProductKey = CleanKey(pProductKey);

            XmlDocument doc = new XmlDocument(); 
            XmlElement el = doc.CreateElement("Tools"); 
            doc.AppendChild(el);

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "SELECT k.ToolID,k.Licensed,t.[Description] FROM a_tbl_ProductKey_Tools k, a_tbl_Tools t where k.[ToolID]=t.[ToolID] AND t.[Description] != '' AND t.[Description] != 'Unused' AND ProductKey=@ProductKey order by ToolID";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                int iLic = 0;
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    iLic = 0;
                    if (dr["Licensed"] != DBNull.Value)
                    {
                        iLic = Convert.ToInt32(dr["Licensed"]);
                    }
                    XmlElement t = doc.CreateElement("Tool");
                    t.SetAttribute("ToolID", dr["ToolID"].ToString());
                    t.SetAttribute("Description", dr["Description"].ToString());
                    t.SetAttribute("Licensed", iLic.ToString());
                    el.AppendChild(t);
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }

            return doc.InnerXml;
        }

        /// <summary>
        /// Treats one key of the batch as representative and returns its licensed tool IDs. "top 1"
        /// has no ORDER BY, so which key supplies the answer is not fixed by the query; the result
        /// is meaningful when all keys in the batch carry the same tools, as UpdateTools_From_Batch
        /// sets them.
        /// </summary>
        public List<byte> Get_Tools_From_Batch(string pBatchName)
        {
            List<byte> pTools = new List<byte>();

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_ProductKey_Tools where ProductKey in (select top 1 ProductKey from a_tbl_Batch_ProductKeys where BatchName = @BatchName) order by ToolID";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@BatchName", pBatchName ?? "");

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                int iLic = 0;
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    iLic = 0;
                    if (dr["Licensed"] != DBNull.Value)
                    {
                        iLic = Convert.ToInt32(dr["Licensed"]);
                    }
                    if (iLic == 1)
                        pTools.Add(Convert.ToByte(dr["ToolID"]));
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return pTools;
        }

        /// <summary>
        /// Packs the licensed flags into a bit mask: the n-th row in ToolID order owns bit n-1, and
        /// a licensed row adds that bit. For example, rows ToolID 1, 2, 5 with Licensed 1, 0, 1
        /// give 1 + 4 = 5. Bits follow row position, not the ToolID value, so gaps in IDs leave no
        /// gaps in the mask.
        /// </summary>
        public long GetbinValue_tools(string pProductKey)
        {
            long lbinNext = 1;
            long pVValue = 0;

            pProductKey = CleanKey(pProductKey);

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_ProductKey_Tools where ProductKey=@ProductKey order by ToolID";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                int iLic = 0;
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    iLic = 0;
                    if (dr["Licensed"] != DBNull.Value)
                    {
                        iLic = Convert.ToInt32(dr["Licensed"]);
                    }
                    if (iLic == 1)
                        pVValue = pVValue + lbinNext;
                    // The bit value doubles for every row, licensed or not, so unlicensed rows
                    // still use up a position.
                    lbinNext = lbinNext * 2;
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return pVValue;
        }

        /// <summary>
        /// Same two-phase update as UpdateTools_From_Batch, applied to the topic rows: clear every
        /// topic for each key in the batch, then set the listed IDs. The same status and break
        /// rules apply, and an empty batch returns "".
        /// </summary>
        public string UpdateTopics_From_Batch(string pBatchName, List<byte> pTopics)
        {
            string sStatus = "";

            List<string> pProductKeys = Get_ProductKeys_From_Batch(pBatchName);
            SqlConnection cnx = new SqlConnection(getSQLConn());
            if (cnx.State == ConnectionState.Closed)
                cnx.Open();

            for (int i = 0; i < pProductKeys.Count; i++)
            {
                string strSQL = "update a_tbl_ProductKey_Topics set Licensed=0 where ProductKey=@ProductKey";
                string strSQLEx = strSQL;
                SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKeys[i].ToString());

                try
                {
                    cmd.ExecuteNonQuery();
                    sStatus = "OK";
                }
                catch (SqlException Ex)
                {
                    sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
                    break;
                }

                if (sStatus == "OK")
                {
                    for (int j = 0; j < pTopics.Count; j++)
                    {
                        strSQL = "update a_tbl_ProductKey_Topics set Licensed=1 where ProductKey=@ProductKey and TopicID=XQX1XAX5X";
                        strSQL = strSQL.Replace("XQX1XAX5X", pTopics[j].ToString());
                        strSQLEx = strSQL;
                        cmd = new SqlCommand(strSQLEx, cnx);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@ProductKey", pProductKeys[i].ToString());

                        try
                        {
                            cmd.ExecuteNonQuery();
                            sStatus = "OK";
                        }
                        catch (SqlException Ex)
                        {
                            sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
                            break;
                        }
                    }
                }
            }
            
            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Topic counterpart of Get_Tools: licensed topic IDs in TopicID order, with NULL treated
        /// as unlicensed.
        /// </summary>
        public List<byte> Get_Topics(string pProductKey)
        {
            List<byte> pTopics = new List<byte>();

            pProductKey = CleanKey(pProductKey);

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_ProductKey_Topics where ProductKey=@ProductKey order by TopicID";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                int iLic = 0;
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    iLic = 0;
                    if (dr["Licensed"] != DBNull.Value)
                    {
                        iLic = Convert.ToInt32(dr["Licensed"]);
                    }
                    if (iLic == 1)
                        pTopics.Add(Convert.ToByte(dr["TopicID"]));
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return pTopics;
        }

        /// <summary>
        /// Topic counterpart of Get_Tools_From_Batch: the licensed topics of one key from the
        /// batch, chosen by "top 1" without ordering.
        /// </summary>
        public List<byte> Get_Topics_From_Batch(string pBatchName)
        {
            List<byte> pTopics = new List<byte>();

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_ProductKey_Topics where ProductKey in (select top 1 ProductKey from a_tbl_Batch_ProductKeys where BatchName = @BatchName) order by TopicID";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@BatchName", pBatchName ?? "");

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                int iLic = 0;
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    iLic = 0;
                    if (dr["Licensed"] != DBNull.Value)
                    {
                        iLic = Convert.ToInt32(dr["Licensed"]);
                    }
                    if (iLic == 1)
                        pTopics.Add(Convert.ToByte(dr["TopicID"]));
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return pTopics;
        }

        /// <summary>
        /// Topic counterpart of GetbinValue_tools: the n-th topic row in TopicID order owns bit
        /// n-1. For example, Licensed flags 0, 1, 1 give 2 + 4 = 6.
        /// </summary>
        public long GetbinValue_topics(string pProductKey)
        {
            long lbinNext = 1;
            long pVValue = 0;

            pProductKey = CleanKey(pProductKey);

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_ProductKey_Topics where ProductKey=@ProductKey order by TopicID";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                int iLic = 0;
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    iLic = 0;
                    if (dr["Licensed"] != DBNull.Value)
                    {
                        iLic = Convert.ToInt32(dr["Licensed"]);
                    }
                    if (iLic == 1)
                        pVValue = pVValue + lbinNext;
                    lbinNext = lbinNext * 2;
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return pVValue;
        }

        /// <summary>
        /// Returns true when at least one row has the cleaned key. The reader still walks every
        /// matching row, but the flag only ever changes from false to true.
        /// </summary>
        public bool IsProductKeyExist(string pProductKey)
        {
            bool sFound = false;

            pProductKey = CleanKey(pProductKey);
            
            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_ProductKeys where ProductKey=@ProductKey";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    sFound = true;
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return sFound;
        }

        /// <summary>
        /// Like IsProductKeyExist, but the row must also have IsHomeUse equal to 1.
        /// </summary>
        public bool IsProductKeyForHomeUseExist(string pProductKey)
        {
            bool sFound = false;

            pProductKey = CleanKey(pProductKey);

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_ProductKeys where ProductKey=@ProductKey and IsHomeUse = 1";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    sFound = true;
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return sFound;
        }

        /// <summary>
        /// True if some key row records this key and drive serial as its origin. The key is
        /// cleaned, but the serial is compared exactly as given, with null treated as "".
        /// </summary>
        public bool HasHomeUseAlreadyBeenCreated(string pFromProductKey, string pHDDVolumeSerialNumber)
        {
            bool sFound = false;

            pFromProductKey = CleanKey(pFromProductKey);

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_ProductKeys where FromProductKey=@FromProductKey and FromHDDSer=@FromHDDSer";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromProductKey", pFromProductKey);
                cmd.Parameters.AddWithValue("@FromHDDSer", pHDDVolumeSerialNumber ?? "");

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    sFound = true;
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return sFound;
        }

        /// <summary>
        /// Same lookup as HasHomeUseAlreadyBeenCreated, returning the ProductKey of the last
        /// matching row read, or "" when there is none.
        /// </summary>
        public string GetHomeUseAlreadyCreated(string pFromProductKey, string pHDDVolumeSerialNumber)
        {
            pFromProductKey = CleanKey(pFromProductKey);
            string pValue = "";

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_ProductKeys where FromProductKey=@FromProductKey and FromHDDSer=@FromHDDSer";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromProductKey", pFromProductKey);
                cmd.Parameters.AddWithValue("@FromHDDSer", pHDDVolumeSerialNumber ?? "");

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    pValue = Convert.ToString(dr["ProductKey"]);
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return pValue;
        }

        /// <summary>
        /// Both the key and the serial are cleaned before matching the installation table, so the
        /// stored serial must already be in cleaned form to be found.
        /// </summary>
        public bool IsHDDVolumeSerialNumberExist(string pProductKey, string pHDDSN)
        {
            bool sFound = false;
            
            pProductKey = CleanKey(pProductKey);
            pHDDSN = CleanKey(pHDDSN);

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_ProductKeys_Installed where ProductKey=@ProductKey and MacAddress_USBSerialNo=@MacAddress_USBSerialNo";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);
                cmd.Parameters.AddWithValue("@MacAddress_USBSerialNo", pHDDSN);

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    sFound = true;
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return sFound;
        }

        /// <summary>
        /// Exact match on the batch name, which is not cleaned; whether case matters depends on the
        /// column's collation.
        /// </summary>
        public bool IsBatchNameExist(string pBatchName)
        {
            bool sFound = false;

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_Batch where BatchName=@BatchName";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@BatchName", pBatchName ?? "");

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    sFound = true;
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return sFound;
        }

        public bool IsEditBatchToolsAllowed(string pBatchName)
        {
            bool sFound = false;

            double iTotalRecordsCounted = -1;
            double iTotalBatchProductKeys = -1;

            string strSQL = "select Sum(Counted)/Count(Counted) from a_vi_Batch_CountTools group by BatchName having BatchName = @BatchName";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@BatchName", pBatchName ?? "");

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();

            try
            {
                iTotalRecordsCounted = Convert.ToDouble(cmd.ExecuteScalar());
            }
            catch
            {
            }

            strSQL = "select Count(ProductKey) from a_tbl_Batch_ProductKeys where BatchName = @BatchName group by BatchName";
            strSQLEx = strSQL;
            cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@BatchName", pBatchName ?? "");

            try
            {
                iTotalBatchProductKeys = Convert.ToDouble(cmd.ExecuteScalar());
            }
            catch
            {
            }

            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            // The first branch covers matching positive counts and the second covers both counts
            // being zero; every other combination, including any -1, leaves the result false.
            if (iTotalRecordsCounted > 0 && iTotalBatchProductKeys > 0 && iTotalRecordsCounted == iTotalBatchProductKeys)
                sFound = true;
            else if (iTotalRecordsCounted == 0 && iTotalBatchProductKeys == 0 && iTotalRecordsCounted == iTotalBatchProductKeys)
                sFound = true;

            return sFound;
        }

        /// <summary>
        /// Topic counterpart of IsEditBatchToolsAllowed, using the topics view but the same
        /// key-count query and the same decision rules.
        /// </summary>
        public bool IsEditBatchTopicsAllowed(string pBatchName)
        {
            bool sFound = false;

            double iTotalRecordsCounted = -1;
            double iTotalBatchProductKeys = -1;

            string strSQL = "select Sum(Counted)/Count(Counted) from a_vi_Batch_CountTopics group by BatchName having BatchName = @BatchName";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@BatchName", pBatchName ?? "");

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();

            try
            {
                iTotalRecordsCounted = Convert.ToDouble(cmd.ExecuteScalar());
            }
            catch
            {
            }

            strSQL = "select Count(ProductKey) from a_tbl_Batch_ProductKeys where BatchName = @BatchName group by BatchName";
            strSQLEx = strSQL;
            cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@BatchName", pBatchName ?? "");

            try
            {
                iTotalBatchProductKeys = Convert.ToDouble(cmd.ExecuteScalar());
            }
            catch
            {
            }

            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            if (iTotalRecordsCounted > 0 && iTotalBatchProductKeys > 0 && iTotalRecordsCounted == iTotalBatchProductKeys)
                sFound = true;
            else if (iTotalRecordsCounted == 0 && iTotalBatchProductKeys == 0 && iTotalRecordsCounted == iTotalBatchProductKeys)
                sFound = true;

            return sFound;
        }

        /// <summary>
        /// Returns the date settings of a key. When no row matches, DateOption stays 2 and the
        /// other members keep whatever a new DateClass holds. A NULL column makes the Convert call
        /// throw an InvalidCastException, which is not caught.
        /// </summary>
        public DateClass GetDateOption(string pProductKey)
        {
            DateClass objD = new DateClass();
            objD.DateOption = 2;

            pProductKey = CleanKey(pProductKey);
            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select DateOption, ExpiryDate, DayTrial from a_tbl_ProductKeys where ProductKey=@ProductKey";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    objD.DateOption = Convert.ToInt32(dr["DateOption"]);
                    objD.ExpiryDate = Convert.ToDateTime(dr["ExpiryDate"]);
                    objD.DayTrial = Convert.ToInt32(dr["DayTrial"]);
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return objD;
        }

        /// <summary>
        /// The single argument must match both AccountNo and EmailAddress on the same row. Returns
        /// the ProductKey of the last matching row, "" when none match, and "ERROR" for any
        /// exception.
        /// </summary>
        public string GetKeyFromAcc(string pAccNo)
        {
            string objPK = "";
            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_ProductKeys where AccountNo=@AccNo and EmailAddress=@AccNo";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@AccNo", pAccNo ?? "");

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    objPK = Convert.ToString(dr["ProductKey"]);
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch
            {
                return "ERROR";
            }

            return objPK;
        }

        /// <summary>
        /// Returns the account number, partner code and licence count of a key, with ProductKey
        /// preset to the cleaned key, and with ErrorNumber 0 after a successful read. A NULL
        /// PartnerCode or NumberOfLicenses throws an InvalidCastException from Convert.ToInt32.
        /// </summary>
        public ContactClass GetAccount(string pProductKey)
        {
            ContactClass objC = new ContactClass();

            pProductKey = CleanKey(pProductKey);
            objC.ProductKey = pProductKey;

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_ProductKeys where ProductKey=@ProductKey";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    objC.AccountNo = Convert.ToString(dr["AccountNo"]);
                    objC.PartnerCode = Convert.ToInt32(dr["PartnerCode"]);
                    objC.NumberOfLicenses = Convert.ToInt32(dr["NumberOfLicenses"]);
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();

                objC.ErrorNumber = 0;
            }
            catch (SqlException Ex)
            {
                objC.ErrorNumber = -1;
                throw new System.ApplicationException(Ex.ToString());
            }
            return objC;
        }

        /// <summary>
        /// Reads the registration details stored on the installation row for this key and serial.
        /// Convert.ToString maps NULL columns to "", and when no row matches the contact fields
        /// stay as the new ContactClass set them.
        /// </summary>
        public ContactClass GetContact(string pProductKey, string pHDDSN)
        {
            ContactClass objC = new ContactClass();

            pProductKey = CleanKey(pProductKey);
            pHDDSN = CleanKey(pHDDSN);
            objC.ProductKey = pProductKey;

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_ProductKeys_Installed where ProductKey=@ProductKey and MacAddress_USBSerialNo=@MacAddress_USBSerialNo";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);
                cmd.Parameters.AddWithValue("@MacAddress_USBSerialNo", pHDDSN);

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    objC.FirstName = Convert.ToString(dr["FirstName"]);
                    objC.LastName = Convert.ToString(dr["LastName"]);
                    objC.EmailAddress = Convert.ToString(dr["EmailAddress"]);
                    objC.Organisation_CompanyName = Convert.ToString(dr["Organisation_CompanyName"]);
                    objC.Organisation_Company_Address = Convert.ToString(dr["Organisation_Company_Address"]);
                    objC.Department = Convert.ToString(dr["Department"]);
                    objC.ContactNumber = Convert.ToString(dr["ContactNumber"]);
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();

                objC.ErrorNumber = 0;
            }
            catch (SqlException Ex)
            {
                objC.ErrorNumber = -1;
                throw new System.ApplicationException(Ex.ToString());
            }
            return objC;
        }

        /// <summary>
        /// Reads the contact and audit columns of the key's own row. Text columns map NULL to "",
        /// but a NULL FreeCountSoFar makes Convert.ToInt32 throw.
        /// </summary>
        public ContactClass GetContactFromProductKey(string pProductKey)
        {
            ContactClass objC = new ContactClass();

            pProductKey = CleanKey(pProductKey);
            objC.ProductKey = pProductKey;

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select * from a_tbl_ProductKeys where ProductKey=@ProductKey";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    objC.AccountNo = Convert.ToString(dr["AccountNo"]);
                    objC.FirstName = Convert.ToString(dr["FirstName"]);
                    objC.LastName = Convert.ToString(dr["LastName"]);
                    objC.EmailAddress = Convert.ToString(dr["EmailAddress"]);
                    objC.Organisation_CompanyName = Convert.ToString(dr["Organisation_CompanyName"]);
                    objC.Organisation_Company_Address = Convert.ToString(dr["Organisation_Company_Address"]);
                    objC.Department = Convert.ToString(dr["Department"]);
                    objC.ContactNumber = Convert.ToString(dr["ContactNumber"]);
                    objC.FreeCountSoFar = Convert.ToInt32(dr["FreeCountSoFar"]);
                    objC.UserID_Workstation = Convert.ToString(dr["UserID_Workstation"]);
                    objC.CREATEDDateTimeStamp = Convert.ToString(dr["CREATEDDateTimeStamp"]);
                    objC.MODIFIEDUserID_Workstation = Convert.ToString(dr["MODIFIEDUserID_Workstation"]);
                    objC.MODIFIEDDateTimeStamp = Convert.ToString(dr["MODIFIEDDateTimeStamp"]);
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();

                objC.ErrorNumber = 0;
            }
            catch (SqlException Ex)
            {
                objC.ErrorNumber = -1;
                throw new System.ApplicationException(Ex.ToString());
            }
            return objC;
        }

        /// <summary>
        /// Picks the most recently modified key row for the email; ORDER BY ... DESC with "top 1"
        /// returns at most one row. ProductKey is taken from that row, not from an argument.
        /// </summary>
        public ContactClass GetContactFromEmailAddress(string pEmailAddress)
        {
            ContactClass objC = new ContactClass();

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select top 1 * from a_tbl_ProductKeys where EmailAddress=@EmailAddress and EmailAddress is not null order by MODIFIEDDateTimeStamp desc";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@EmailAddress", pEmailAddress ?? "");

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    objC.AccountNo = Convert.ToString(dr["AccountNo"]);
                    objC.ProductKey = Convert.ToString(dr["ProductKey"]);
                    objC.FirstName = Convert.ToString(dr["FirstName"]);
                    objC.LastName = Convert.ToString(dr["LastName"]);
                    objC.EmailAddress = Convert.ToString(dr["EmailAddress"]);
                    objC.Organisation_CompanyName = Convert.ToString(dr["Organisation_CompanyName"]);
                    objC.Organisation_Company_Address = Convert.ToString(dr["Organisation_Company_Address"]);
                    objC.Department = Convert.ToString(dr["Department"]);
                    objC.ContactNumber = Convert.ToString(dr["ContactNumber"]);
                    objC.FreeCountSoFar = Convert.ToInt32(dr["FreeCountSoFar"]);
                    objC.UserID_Workstation = Convert.ToString(dr["UserID_Workstation"]);
                    objC.CREATEDDateTimeStamp = Convert.ToString(dr["CREATEDDateTimeStamp"]);
                    objC.MODIFIEDUserID_Workstation = Convert.ToString(dr["MODIFIEDUserID_Workstation"]);
                    objC.MODIFIEDDateTimeStamp = Convert.ToString(dr["MODIFIEDDateTimeStamp"]);
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();

                objC.ErrorNumber = 0;
            }
            catch (SqlException Ex)
            {
                objC.ErrorNumber = -1;
                throw new System.ApplicationException(Ex.ToString());
            }
            return objC;
        }

        public DateTime GetProductKeyInstalledDateTimeStamp(string pProductKey, string pMacAddress)
        {
            // A fixed fallback date is returned when no installation row matches; the string is
            // parsed with the current culture.
            DateTime pDateTime = Convert.ToDateTime("01 Jun 2009");
            
            pProductKey = CleanKey(pProductKey);
            pMacAddress = CleanKey(pMacAddress);

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select DateTimeStamp_First from a_tbl_ProductKeys_Installed where ProductKey=@ProductKey and MacAddress_USBSerialNo=@MacAddress_USBSerialNo";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);
                cmd.Parameters.AddWithValue("@MacAddress_USBSerialNo", pMacAddress);

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    pDateTime = Convert.ToDateTime(dr["DateTimeStamp_First"]);
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return pDateTime;
        }

        /// <summary>
        /// Remaining licences are NumberOfLicenses minus the number of installation rows. For
        /// example, 5 licences and 3 installations give 2, and more installations than licences
        /// gives a negative number. A missing key row makes ExecuteScalar return null, which
        /// converts to 0 total. Any error in either query returns 0.
        /// </summary>
        public int LicensesRemaining(string pProductKey)
        {
            int pRet = 0;
            int pInstalled = 0;
            int pTotalLicenses = 0;

            pProductKey = CleanKey(pProductKey);

            string strSQL = "select count(ProductKey) from a_tbl_ProductKeys_Installed where ProductKey=@ProductKey";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();

            try
            {
                pInstalled = Convert.ToInt32(cmd.ExecuteScalar());
                strSQL = "select NumberOfLicenses from a_tbl_ProductKeys where ProductKey=@ProductKey";
                strSQLEx = strSQL;
                cmd = new SqlCommand(strSQLEx, cnx);
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

                pTotalLicenses = Convert.ToInt32(cmd.ExecuteScalar());
                pRet = pTotalLicenses - pInstalled;
            }
            catch
            {
            }

            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return pRet;
        }

        /// <summary>
        /// Returns the key's NumberOfLicenses, 0 when the key has no row, and 0 on any query error.
        /// </summary>
        public int LicensesTotal(string pProductKey)
        {
            int pRet = 0;

            pProductKey = CleanKey(pProductKey);

            string strSQL = "select count(ProductKey) from a_tbl_ProductKeys_Installed where ProductKey=@ProductKey";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.Text;

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();

            try
            {
                strSQL = "select NumberOfLicenses from a_tbl_ProductKeys where ProductKey=@ProductKey";
                strSQLEx = strSQL;
                cmd = new SqlCommand(strSQLEx, cnx);
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

                pRet = Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch
            {
            }

            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return pRet;
        }

        /// <summary>
        /// Records an activation through a stored procedure. The key, hardware serial, serial
        /// number and activation code are all cleaned, while the client address is passed exactly
        /// as given.
        /// </summary>
        public string InsertActivationCode(string pProductKey, string pMacAddress, string pSerialNumber, string pActivationCode, string pstrClientAddress)
        {
            string sStatus = "";

            pProductKey = CleanKey(pProductKey);
            pMacAddress = CleanKey(pMacAddress);
            pSerialNumber = CleanKey(pSerialNumber);
            pActivationCode = CleanKey(pActivationCode);

            string strSQL = "a_sp_Insert_ActivationCode";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@ProductKey", pProductKey);
            cmd.Parameters.AddWithValue("@MacAddress_USBSerialNo", pMacAddress);
            cmd.Parameters.AddWithValue("@SerialNumber", pSerialNumber);
            cmd.Parameters.AddWithValue("@ActivationCode", pActivationCode);
            cmd.Parameters.AddWithValue("@IP_Address", pstrClientAddress);

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();

            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }

            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Deletes a key through a stored procedure; what else the procedure removes is decided in
        /// the database.
        /// </summary>
        public string DeleteProductKey(string pProductKey)
        {
            string sStatus = "";

            pProductKey = CleanKey(pProductKey);

            string strSQL = "a_sp_Delete_ProductKey";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();

            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }

            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Moves an installation from an old serial to a new one by rewriting the serial column of
        /// the matching row. All three values are cleaned. "OK" is returned even when no row had
        /// the old serial.
        /// </summary>
        public string ReplaceSerialNumber(string pProductKey, string pOldMacAddress, string pNewHDDSN)
        {
            string sStatus = "";

            pProductKey = CleanKey(pProductKey);
            pOldMacAddress = CleanKey(pOldMacAddress);
            pNewHDDSN = CleanKey(pNewHDDSN);

            string strSQL = "update a_tbl_ProductKeys_Installed set MacAddress_USBSerialNo = @NewSerialNo where productkey=@ProductKey and MacAddress_USBSerialNo=@OldSerialNo";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.Parameters.AddWithValue("@NewSerialNo", pNewHDDSN);
            cmd.Parameters.AddWithValue("@ProductKey", pProductKey);
            cmd.Parameters.AddWithValue("@OldSerialNo", pOldMacAddress);

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();
            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }
            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        public string ReplacePartnerCodeInBatch(string pBatchName, int pPartnerCode)
        {
            string sStatus = "";

            // The partner code is an int, so its text is just digits with an optional minus sign;
            // for example, 12 gives "PartnerCode = 12". The batch name is passed as a parameter.
            string strSQL = "update a_tbl_ProductKeys set PartnerCode = " + pPartnerCode + " WHERE ProductKey in (SELECT ProductKey FROM a_tbl_Batch_ProductKeys where BatchName = @BatchName)";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.Parameters.AddWithValue("@BatchName", pBatchName ?? "");

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();
            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }
            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Inserts a batch row tagged with the current Windows account name. A duplicate or any
        /// other database error returns "ERROR: " plus the exception text.
        /// </summary>
        public string InsertBatch(string pBatchName)
        {
            string sStatus = "";

            WindowsIdentity wUser = WindowsIdentity.GetCurrent();
            string MachineUserID = wUser.Name.ToString();

            string strSQL = "insert into a_tbl_Batch (BatchName,UserID_Workstation) select @BatchName,@UserID_Workstation";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.Parameters.AddWithValue("@BatchName", pBatchName ?? "");
            cmd.Parameters.AddWithValue("@UserID_Workstation", MachineUserID);

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();
            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }
            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Adds one cleaned key to a batch; CommandTimeout 0 lets the insert run without time
        /// limit.
        /// </summary>
        public string InsertBatchProductKey(string pBatchName, string pProductKey)
        {
            string sStatus = "";

            pProductKey = CleanKey(pProductKey);

            string strSQL = "insert into a_tbl_Batch_ProductKeys (BatchName,ProductKey) select @BatchName,@ProductKey";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandTimeout = 0;
            cmd.Parameters.AddWithValue("@BatchName", pBatchName ?? "");
            cmd.Parameters.AddWithValue("@ProductKey", pProductKey);

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();
            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }
            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Deletes a batch through a stored procedure. Unlike the other batch methods, a null name
        /// is not replaced with "".
        /// </summary>
        public string DeleteBatch(string pBatchName)
        {
            string sStatus = "";

            string strSQL = "a_sp_Delete_Batch";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@BatchName", pBatchName);

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();

            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }

            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Logs an error against a key and hardware serial; both are cleaned, and the serial is
        /// stored in the MacAddress column.
        /// </summary>
        public string InsertProductKey_Error(string pProductKey, string pHDDSN, string pErrorDescription)
        {
            string sStatus = "";

            pProductKey = CleanKey(pProductKey);
            pHDDSN = CleanKey(pHDDSN);

            string strSQL = "insert into a_tbl_ProductKeys_ERRORS (ProductKey,MacAddress,ErrorDescription) select @ProductKey,@MacAddress,@ErrorDescription";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.Parameters.AddWithValue("@ProductKey", pProductKey);
            cmd.Parameters.AddWithValue("@MacAddress", pHDDSN);
            cmd.Parameters.AddWithValue("@ErrorDescription", pErrorDescription ?? "");

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();
            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }
            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Registers a user on an installation. The checks run in order: checksum constant first,
        /// then the key and serial are cleaned, and an empty key or serial is refused with the same
        /// message. Only then is the stored procedure called.
        /// </summary>
        public string InsertUserRegister(string pProductKey, string pHDDSN, string pFirstName, string pLastName, string pEmailAddress, string pOrganisation_CompanyName, string pOrganisation_Company_Address, string pDepartment, string pContactNumber, string pPinCodeCheckSum)
        {
            string sStatus = "";

            if (pPinCodeCheckSum != "PINCODE_CHECKSUM_PLACEHOLDER")
            {
                sStatus = "ERROR: Invalid PinCode CheckSum!";
                return sStatus;
            }

            pProductKey = CleanKey(pProductKey);
            pHDDSN = CleanKey(pHDDSN);

            if (pProductKey == "")
            {
                sStatus = "ERROR: Invalid Serial Number!";
                return sStatus;
            }
            if (pHDDSN == "")
            {
                sStatus = "ERROR: Invalid Serial Number!";
                return sStatus;
            }

            string strSQL = "a_sp_Insert_UserRegister";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@ProductKey", pProductKey);
            cmd.Parameters.AddWithValue("@MacAddress_USBSerialNo", pHDDSN);
            cmd.Parameters.AddWithValue("@FirstName", pFirstName);
            cmd.Parameters.AddWithValue("@LastName", pLastName);
            cmd.Parameters.AddWithValue("@EmailAddress", pEmailAddress);
            cmd.Parameters.AddWithValue("@Organisation_CompanyName", pOrganisation_CompanyName);
            cmd.Parameters.AddWithValue("@Organisation_Company_Address", pOrganisation_Company_Address);
            cmd.Parameters.AddWithValue("@Department", pDepartment);
            cmd.Parameters.AddWithValue("@ContactNumber", pContactNumber);
            if (cnx.State == ConnectionState.Closed)
                cnx.Open();
            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }
            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Returns the registration of an installation as XML, or a status text. After the same
        /// checksum and empty-value checks as InsertUserRegister, a missing row, or a row whose
        /// first name, last name, email and contact number are all empty, gives "INVALID".
        /// Organisation and department do not count towards that test.
        /// </summary>
        public string GetUserRegisteredXml(string pProductKey, string pHDDSN, string pPinCodeCheckSum)
        {
            string pValue = "";

            string pFirstName = "";
            string pLastName = "";
            string pEmailAddress = "";
            string pOrganisation_CompanyName = "";
            string pOrganisation_Company_Address = "";
            string pDepartment = "";
            string pContactNumber = "";

            if (pPinCodeCheckSum != "PINCODE_CHECKSUM_PLACEHOLDER")
            {
                return "ERROR: Invalid PinCode CheckSum!";
            }

            pProductKey = CleanKey(pProductKey);
            pHDDSN = CleanKey(pHDDSN);

            if (pProductKey == "")
            {
                pValue = "ERROR: Invalid Serial Number!";
                return pValue;
            }
            if (pHDDSN == "")
            {
                pValue = "ERROR: Invalid Serial Number!";
                return pValue;
            }

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());
                string strSQL = "select * from a_tbl_ProductKeys_Installed where ProductKey=@ProductKey and MacAddress_USBSerialNo=@MacAddress_USBSerialNo";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ProductKey", pProductKey);
                cmd.Parameters.AddWithValue("@MacAddress_USBSerialNo", pHDDSN);

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    pFirstName = dr["FirstName"].ToString();
                    pLastName = dr["LastName"].ToString();
                    pEmailAddress = dr["EmailAddress"].ToString();
                    pOrganisation_CompanyName = dr["Organisation_CompanyName"].ToString();
                    pOrganisation_Company_Address = dr["Organisation_Company_Address"].ToString();
                    pDepartment = dr["Department"].ToString();
                    pContactNumber = dr["ContactNumber"].ToString();
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();

                if (pFirstName == "" && pLastName == "" && pEmailAddress == "" && pContactNumber == "")
                {
                    pValue = "INVALID";
                }
                else
                {
                    pValue = CreateXml_UserRegistered(pFirstName, pLastName, pEmailAddress, pOrganisation_CompanyName, pOrganisation_Company_Address, pDepartment, pContactNumber);
                }
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return pValue;
        }

        /// <summary>
        /// Wraps the registration fields in the same three-level wrapper used for settings, with a
        /// UserInformation element inside. The organisation element names drop the underscores used
        /// by the column names. XmlTextWriter escapes characters such as &amp; and &lt; in the
        /// values.
        /// </summary>
        private string CreateXml_UserRegistered(string pFirstName, string pLastName, string pEmailAddress, string pOrganisation_CompanyName, string pOrganisation_Company_Address, string pDepartment, string pContactNumber)
        {
            StringBuilder sb = new StringBuilder();
            XmlTextWriter xr = new XmlTextWriter(new StringWriter(sb));

            xr.WriteStartElement("lorvator");
            xr.WriteStartElement("wizteach");
            xr.WriteAttributeString("version", "2.0");
            xr.WriteStartElement("UserInformation");

            xr.WriteElementString("FirstName", pFirstName);
            xr.WriteElementString("LastName", pLastName);
            xr.WriteElementString("EmailAddress", pEmailAddress);
            xr.WriteElementString("OrganisationCompanyName", pOrganisation_CompanyName);
            xr.WriteElementString("OrganisationCompanyAddress", pOrganisation_Company_Address);
            xr.WriteElementString("Department", pDepartment);
            xr.WriteElementString("ContactNumber", pContactNumber);

            xr.WriteEndElement();
            xr.WriteEndElement();
            xr.WriteEndElement();

            xr.Flush();
            xr.Close();

            return sb.ToString();
        }

        /// <summary>
        /// True when some referral to this address has IsActivated above 0. That matches both 1,
        /// activated, and 2, the value ResetReferrals assigns after counting.
        /// </summary>
        private bool IsToEmailAddressReferralExistAndActivated(string pToEmailAddress)
        {
            bool sFound = false;

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select top 1 * from a_tbl_Referrals where ToEmailAddress=@ToEmailAddress and IsActivated>0";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ToEmailAddress", pToEmailAddress ?? "");

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    sFound = true;
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return sFound;
        }

        /// <summary>
        /// True when some installation row carries this email address directly.
        /// </summary>
        private bool IsToEmailAddressAlreadyActivated1(string pToEmailAddress)
        {
            bool sFound = false;

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select top 1 * from a_tbl_ProductKeys_Installed where EmailAddress=@EmailAddress";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@EmailAddress", pToEmailAddress ?? "");

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    sFound = true;
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return sFound;
        }

        /// <summary>
        /// True when some installation exists for any key whose own row carries this email address,
        /// which covers installations registered under a different email.
        /// </summary>
        private bool IsToEmailAddressAlreadyActivated2(string pToEmailAddress)
        {
            bool sFound = false;

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select top 1 * from a_tbl_ProductKeys_Installed where ProductKey in (SELECT ProductKey FROM a_tbl_ProductKeys where EmailAddress = @EmailAddress)";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@EmailAddress", pToEmailAddress ?? "");

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    sFound = true;
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return sFound;
        }

        /// <summary>
        /// Loads the single referral-settings row with SID 1. If that row is missing, the returned
        /// object keeps its default values; a NULL column makes Convert.ToInt32 throw.
        /// </summary>
        public ReferralSettingClass GetReferralSetting()
        {
            ReferralSettingClass objF = new ReferralSettingClass();

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select top 1 * from a_tbl_Referrals_Settings where SID=1";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    objF.Active = Convert.ToInt32(dr["Active"]);
                    objF.NumberReferralsLimit = Convert.ToInt32(dr["NumberReferralsLimit"]);
                    objF.NumberMonthsFree = Convert.ToInt32(dr["NumberMonthsFree"]);
                    objF.MaximumReferralsPerEmailAddress = Convert.ToInt32(dr["MaximumReferralsPerEmailAddress"]);
                    objF.MaximumFreeCount = Convert.ToInt32(dr["MaximumFreeCount"]);
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return objF;
        }

        /// <summary>
        /// Writes all five setting values into the SID 1 row by formatting them into the SQL text;
        /// the row must already exist, since only an UPDATE is issued.
        /// </summary>
        public string UpdateReferralSetting(ReferralSettingClass rsc)
        {
            string sStatus = "";

            string strSQL = "update a_tbl_Referrals_Settings set Active=" + rsc.Active + ", NumberReferralsLimit=" + rsc.NumberReferralsLimit + ", NumberMonthsFree=" + rsc.NumberMonthsFree + ", MaximumReferralsPerEmailAddress=" + rsc.MaximumReferralsPerEmailAddress + ", MaximumFreeCount=" + rsc.MaximumFreeCount + " where SID=1";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();
            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }
            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Counts every referral sent from this address, activated or not. Any error in the count
        /// leaves 0; a connection failure is not caught.
        /// </summary>
        private int CountReferrals(string pFromEmailAddress)
        {
            int pRet = 0;

            string strSQL = "select count(FromEmailAddress) from a_tbl_Referrals where FromEmailAddress=@FromEmailAddress";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@FromEmailAddress", pFromEmailAddress ?? "");

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();

            try
            {
                pRet = Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch
            {
            }

            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return pRet;
        }

        /// <summary>
        /// Despite the name, returns the sender's email address from one referral to this
        /// recipient, or "" when there is none.
        /// </summary>
        public string GetReferralsActivatedFromName(string pToEmailAddress)
        {
            string pFrom = "";

            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select top 1 * from a_tbl_Referrals where ToEmailAddress=@ToEmailAddress and FromEmailAddress is not null";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ToEmailAddress", pToEmailAddress ?? "");

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    pFrom = Convert.ToString(dr["FromEmailAddress"]);
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return pFrom;
        }

        /// <summary>
        /// Counts only referrals with IsActivated equal to 1, so referrals already moved to 2 by
        /// ResetReferrals no longer count.
        /// </summary>
        public int CountReferralsActivated(string pFromEmailAddress)
        {
            int pRet = 0;

            string strSQL = "select count(FromEmailAddress) from a_tbl_Referrals where FromEmailAddress=@FromEmailAddress and IsActivated=1";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@FromEmailAddress", pFromEmailAddress ?? "");

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();

            try
            {
                pRet = Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch
            {
            }

            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return pRet;
        }

        /// <summary>
        /// Returns "FirstName LastName" from the most recently modified key row for the email, or
        /// "" when no row exists. A row with both names empty or NULL yields a single space, which
        /// is not "" and so passes InsertReferral's sender check.
        /// </summary>
        public string GetFromName(string pEmailAddress)
        {
            string pFrom = "";
            try
            {
                SqlConnection cnx = new SqlConnection(getSQLConn());

                string strSQL = "select top 1 * from a_tbl_ProductKeys where EmailAddress=@EmailAddress and EmailAddress is not null order by MODIFIEDDateTimeStamp desc";
                SqlCommand cmd = new SqlCommand(strSQL, cnx);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@EmailAddress", pEmailAddress ?? "");

                if (cnx.State == ConnectionState.Closed)
                    cnx.Open();

                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    pFrom = Convert.ToString(dr["FirstName"]) + " " + Convert.ToString(dr["LastName"]);
                }
                dr.Close();

                if (cnx.State == ConnectionState.Open)
                    cnx.Close();
            }
            catch (SqlException Ex)
            {
                throw new System.ApplicationException(Ex.ToString());
            }
            return pFrom;
        }

        /// <summary>
        /// Records a referral after a chain of checks, each returning its own status: checksum
        /// first, then REPEATREFERRAL, then ALREADYACTIVATED from two separate lookups, then
        /// UNKNOWNSENDER when the sender is empty or has no name, and then MAXIMUMREFERRAL. Only a
        /// referral that passes all of them reaches the stored procedure, which returns "SUCCESS"
        /// rather than "OK". Each check opens its own connection.
        /// </summary>
        public string InsertReferral(string pToEmailAddress, string pToName, string pFromEmailAddress, string pPinCodeCheckSum)
        {
            string sStatus = "";

            if (pPinCodeCheckSum != "PINCODE_CHECKSUM_PLACEHOLDER")
            {
                sStatus = "ERROR: Invalid PinCode CheckSum!";
                return sStatus;
            }

            if (IsToEmailAddressReferralExistAndActivated(pToEmailAddress))
            {
                sStatus = "REPEATREFERRAL";
                return sStatus;
            }
            if (IsToEmailAddressAlreadyActivated1(pToEmailAddress))
            {
                sStatus = "ALREADYACTIVATED";
                return sStatus;
            }
            if (IsToEmailAddressAlreadyActivated2(pToEmailAddress))
            {
                sStatus = "ALREADYACTIVATED";
                return sStatus;
            }

            // Only the empty string is caught here; a null sender goes on to GetFromName, which
            // looks it up as "".
            if (pFromEmailAddress == "")
            {
                sStatus = "UNKNOWNSENDER";
                return sStatus;
            }
            string FromName = GetFromName(pFromEmailAddress);
            if (FromName == "")
            {
                sStatus = "UNKNOWNSENDER";
                return sStatus;
            }

            ReferralSettingClass objR = GetReferralSetting();
            int iCurrent = CountReferrals(pFromEmailAddress);

            // Uses the settings row's per-address limit. For example, with a limit of 5, a sender
            // who already has 5 referrals of any state gets MAXIMUMREFERRAL.
            if (iCurrent >= objR.MaximumReferralsPerEmailAddress)
            {
                sStatus = "MAXIMUMREFERRAL";
                return sStatus;
            }

            string strSQL = "a_sp_Insert_Referral";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@ToEmailAddress", pToEmailAddress);
            cmd.Parameters.AddWithValue("@ToName", pToName);
            cmd.Parameters.AddWithValue("@FromEmailAddress", pFromEmailAddress);

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();
            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "SUCCESS";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }
            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Updates a referral's activation state through a stored procedure after the checksum and
        /// empty-key checks. The key is cleaned, the recipient address is passed exactly as given,
        /// and pIsActivated is passed unchanged.
        /// </summary>
        public string UpdateReferral(string pToEmailAddress, string pProductKey, string pPinCodeCheckSum, int pIsActivated)
        {
            string sStatus = "";

            if (pPinCodeCheckSum != "PINCODE_CHECKSUM_PLACEHOLDER")
            {
                sStatus = "ERROR: Invalid PinCode CheckSum!";
                return sStatus;
            }

            pProductKey = CleanKey(pProductKey);

            if (pProductKey == "")
            {
                sStatus = "ERROR: Invalid Serial Number!";
                return sStatus;
            }

            string strSQL = "a_sp_Update_Referral";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@ToEmailAddress", pToEmailAddress);
            cmd.Parameters.AddWithValue("@ProductKey", pProductKey);
            cmd.Parameters.AddWithValue("@IsActivated", pIsActivated);
            if (cnx.State == ConnectionState.Closed)
                cnx.Open();
            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }
            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }

        /// <summary>
        /// Consumes a sender's activated referrals. Every referral with IsActivated 1 becomes 2, so
        /// CountReferralsActivated drops back to 0, and then FreeCountSoFar is raised by one on
        /// each key row with the sender's email. The increment happens once per call, not once per
        /// referral. For example, 3 activated referrals and 2 key rows give three referrals set to
        /// 2 and FreeCountSoFar + 1 on both rows.
        /// </summary>
        public string ResetReferrals(string pFromEmailAddress)
        {
            string sStatus = "";

            string strSQL = "update a_tbl_Referrals set IsActivated=2 where IsActivated=1 and FromEmailAddress=@FromEmailAddress";
            SqlConnection cnx = new SqlConnection(getSQLConn());
            string strSQLEx = strSQL;
            SqlCommand cmd = new SqlCommand(strSQLEx, cnx);
            cmd.Parameters.AddWithValue("@FromEmailAddress", pFromEmailAddress ?? "");

            if (cnx.State == ConnectionState.Closed)
                cnx.Open();
            try
            {
                cmd.ExecuteNonQuery();
                sStatus = "OK";
            }
            catch (SqlException Ex)
            {
                sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
            }
            // The increment runs only when the first update succeeded; its own failure replaces
            // the status with the error text.
            if (sStatus.ToUpper() == "OK")
            {
                strSQL = "update a_tbl_ProductKeys set FreeCountSoFar=FreeCountSoFar+1 where EmailAddress=@EmailAddress";
                strSQLEx = strSQL;
                cmd = new SqlCommand(strSQLEx, cnx);
                cmd.Parameters.AddWithValue("@EmailAddress", pFromEmailAddress ?? "");
                try
                {
                    cmd.ExecuteNonQuery();
                    sStatus = "OK";
                }
                catch (SqlException Ex)
                {
                    sStatus = "ERROR: " + Environment.NewLine + Ex.ToString();
                }
            }
            if (cnx.State == ConnectionState.Open)
                cnx.Close();

            return sStatus;
        }
    }
}

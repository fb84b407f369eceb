/*
 * Keeps the local user's product license keys and decides whether a product may be used. Keys live
 * in an encrypted XML document, and a second encrypted XML document maps product codes to named
 * content and code ranges. The constructor loads both documents and refreshes the catalogue from a
 * bundled copy. It then pulls keys from the online service when the user is signed in, and imports
 * keys left in the registry and in older activity folders. Lookups trim leading zeros, treat codes
 * in the free range as licensed, then check expiry and, for online keys, how long ago they were
 * synced. Keys are four dash-separated groups of four base-36 digits that encode a product code
 * and a user count, built by GenerateKey and checked by a checksum in ValidateKey.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Lorvator.Utility;
using Lorvator.Utility.LorvatorExtensions;
using Lorvator.IO;
using System.Security.Cryptography;
using Interact.WebServices;
using Interact.WebServices.APOWS;
using Helpers = Lorvator.Utility.Helpers;

namespace BravaTor.Legacy
{
    /// <summary>
    /// One instance holds both XML documents in memory and writes the licenses document back to
    /// disk after each change; the static fields below are shared by every instance.
    /// </summary>
    public class LicenseManager
    {
        /// <summary>
        /// Cached instance behind SharedLicenseManager; stays null until that property is first
        /// read.
        /// </summary>
        private static LicenseManager lm;
        /// <summary>
        /// Creates the instance lazily on first access. The constructor is public, so other code
        /// can still build separate instances, and each of those reloads the files and may contact
        /// the online service again.
        /// </summary>
        public static LicenseManager SharedLicenseManager
        {
            get
            {
                if (lm == null)
                { lm = new LicenseManager(); }

                return lm;
            }
        }
        /// <summary>
        /// Equals 36^4 − 1, the largest value four base-36 digits can hold; GenerateKey rejects any
        /// key part above it, so every part fits the four-character form that Base36ToInt reads.
        /// </summary>
        private int MAX_NUM = 1679615;
        /// <summary>
        /// Digit table indexed by value 0–35 and filled by FillBase36. GetIndex maps back by
        /// searching it, so every base-36 conversion needs it filled first, including the ones
        /// ValidateKey makes during Load.
        /// </summary>
        private string[] Base36;

        /// <summary>
        /// Encrypted licenses file. Save always writes here, so a plain licenses.dat read by Load
        /// ends up rewritten into this file on the next save.
        /// </summary>
        private string licensesFilename;
        private string productsFilename;

        /// <summary>
        /// Root element is Licenses with a Version attribute. Each License child holds a key as its
        /// text, a TimeStamp attribute for expiry and, for keys from the online service, SyncDate
        /// and Online attributes.
        /// </summary>
        XmlDocument licenses;
        /// <summary>
        /// Product catalogue, searched through XPath for Content and Range elements carrying a
        /// ProductCode attribute. Stays null if no products file loads, and lookups then report no
        /// product.
        /// </summary>
        XmlDocument products;

        /// <summary>
        /// Version of the bundled products file, cached across all instances, so the file is parsed
        /// again only while the cached version is still 0.
        /// </summary>
        static int startupPathProductsXmlVersion = 0;
        /// <summary>
        /// Process-wide flag, so the 50-day sync warning box appears at most once, whichever
        /// product triggers it.
        /// </summary>
        static bool showedSyncWarning = false;

        /// <summary>
        /// Current format of the licenses document; Load upgrades anything lower by rewriting its
        /// dates and stamping the document with this value.
        /// </summary>
        private const int LIC_VERSION = 3;

        #region Creation, Destruction, & Initialization Methods

        /// <summary>
        /// Order matters here. The digit table is filled before Load, because upgrading old dates
        /// can validate keys. Products load before CheckForNewerLocalProductsXML so their version
        /// can be compared. Online and imported keys come last, once both documents exist. Any
        /// exception is traced and swallowed, so a caller can receive an instance whose documents
        /// are null.
        /// </summary>
        public LicenseManager()
        {
            try
            {
                FillBase36();

                licensesFilename = Path.Combine(Lorvator.IO.IO.LicenseManagerFolder, "licenses.qdt");
                // Load returns false when neither licenses file exists, so an empty document with
                // the current Version is built and kept only in memory until the first Save.
                if (!Load())
                {
                    licenses = new XmlDocument();
                    XmlElement licensesElem = licenses.CreateElement("Licenses");
                    licensesElem.SetAttribute("Version", LIC_VERSION.ToString());

                    licenses.AppendChild(licensesElem);
                }
                productsFilename = Path.Combine(Lorvator.IO.IO.LicenseManagerFolder, "products.qdt");
                LoadProducts();
                CheckForNewerLocalProductsXML();

                // Checked after the bundled-copy step, which may have just created products.qdt;
                // without the file the constructor stops before syncing or importing any keys.
                if (!File.Exists(productsFilename))
                {
                    MessageBox.Show("License manager could not load products.qdt file. Please reinstall Lorvator Connect.", "Lorvator Connect");
                    return;
                }
                
                // keys will be marked Online, so considered valid for a time period
                GetLicenses();

                // keys are stored local, not on server. They will be returned to us from intfregx key
                LoadInteractLicenses();
                
            }
            catch (Exception e)
            { Trace.WriteLine(e.ToString()); }
        }

        /// <summary>
        /// Returns the bounds of the first Range whose ProductCode attribute equals the given text
        /// exactly, so '5' and '0005' differ here. If that Range has unparsable bounds, Empty is
        /// returned at once and later Range elements are not tried.
        /// </summary>
        private ProductCodeRange GetRange(string productCode)
        {
            if (products == null)
            { return ProductCodeRange.Empty; }

            ProductCodeRange range = new ProductCodeRange();

            // Walks every Range anywhere in the catalogue in document order.
            foreach (XmlNode rangeNode in products.SelectNodes("descendant::Range"))
            {
                if (rangeNode.Attributes["ProductCode"].Value == productCode)
                {
                    int min = 0, max = 0;
                    if (int.TryParse(rangeNode.Attributes["Min"].Value, out min) && int.TryParse(rangeNode.Attributes["Max"].Value, out max))
                    {
                        range.Min = min;
                        range.Max = max;
                        return range;
                    }
                    else
                    {
                        return ProductCodeRange.Empty;
                    }
                }
            }
            return ProductCodeRange.Empty;
        }

        #endregion Creation, Destruction, & Initialization Methods

        #region Public Methods

        // licensed - has a key or content is free;  expired - is licessed but expired; min/max/age
        public bool HasValidLicense(string productCode)
        {
            if (IsFreeProductCode(productCode))
            { return true; }

            // Needs a matching license node, an expiry that is unknown or still ahead and, for
            // online keys, a sync within 60 days; each helper repeats the free-code check and the
            // zero trimming.
            return HasLicense(productCode) && !Expired(productCode) && !PastSyncDate(productCode);
        }

        /// <summary>
        /// Used as a half-open range by IsFreeProductCode: Min is included and Max excluded.
        /// </summary>
        private ProductCodeRange FreeRange 
        { 
            get 
            {
                // Get the Range for free products or get the default range. 
                // The Range node contains the product code "98"
                ProductCodeRange range = GetRange("98");

                // If the range is empty then Assign the default items. 
                if(range.Equals(ProductCodeRange.Empty))
                    range = new ProductCodeRange(101, 550);

                return range; 
            } 
        }

        /// <summary>
        /// Trims leading zeros first, so '000' becomes '0' and counts as free. With the default
        /// range, '0150' becomes 150, which lies inside [101, 550) and is free. '550' is not free
        /// because Max is excluded. Non-numeric codes are free only when they are '0' or '999'.
        /// </summary>
        public bool IsFreeProductCode(string productCode)
        {
            productCode = productCode.TrimStart(new Char[] { '0' });
            if (productCode.Length == 0)
            { productCode = "0"; }

            if (productCode == "0")
            { return true; }

            // 999 is the product id for Assessment for iOs, so it is free.
            if (productCode == "999")
                return true;

            ProductCodeRange range = FreeRange;
            int numericCode = 0;
            if (int.TryParse(productCode, out numericCode) && ((numericCode >= range.Min) && (numericCode < range.Max)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Free codes count as licensed; otherwise any non-empty key text from GetLicense counts,
        /// whatever its expiry or sync date.
        /// </summary>
        public bool HasLicense( string productCode)
        {
            if (IsFreeProductCode(productCode))
            { return true; }

            productCode = productCode.TrimStart(new Char[] { '0' });
            string license = GetLicense(productCode);
            return license != null && license.Length > 0;
        }

        /// <summary>
        /// Returns null for free codes and for products no key covers; a key with no readable date
        /// comes back as DateTime.MinValue, not null.
        /// </summary>
        public DateTime? GetLicenseExpireDate(string productCode)
        {
            if (IsFreeProductCode(productCode)) return null;

            productCode = productCode.TrimStart(new Char[] { '0' });
            var license = GetLicenseNode(productCode);
            if (license == null) return null;

            return GetExpDate(license);
        }

        /// <summary>
        /// Public entry for a fresh online sync; it does nothing unless the user is authenticated.
        /// </summary>
        public void GetOnlineLicenses()
        {
            GetLicenses();
        }

        // Check License Expire Date, return true if past expired date
        public bool Expired(string productCode)
        {
            if (IsFreeProductCode(productCode))
            { return false; }

            productCode = productCode.TrimStart(new Char[] { '0' });

            // A missing node yields false here; HasLicense is the check that rejects unlicensed
            // products.
            XmlNode node = GetLicenseNode(productCode);
            if (node == null)
            { return false; }

            DateTime expDate = GetExpDate(node);
            // DateTime.MinValue means GetExpDate found no usable date, and that is treated as
            // never expiring.
            if (expDate != DateTime.MinValue && expDate < DateTime.Now)
            { return true; }

            return false;
        }

        // Check if it has past the allowed lapse before needing re-sync
        public bool PastSyncDate(string productCode)
        {
            // if edu account don't enforce this
            if (APOWSManager.IsAuthenticated && APOWSManager.OnlineUserInformation.AccountInformation.Type == OnlineAccountType.Educational)
                return false;

            if (IsFreeProductCode(productCode))
            { return false; }

            productCode = productCode.TrimStart(new Char[] { '0' });

            XmlNode node = GetLicenseNode(productCode);
            if (node == null)
            { return false; }

            // sync date only matters to "Online" keys, suretona keys do not need to be re-synced
            if (!GetIsOnline(node))
            { return false; }

            // DateTime.MinValue, meaning the SyncDate is absent or unreadable, is never treated as
            // overdue.
            DateTime syncDate = GetSyncDate(node);


            if (!showedSyncWarning)
            {
                // Warns only inside the window between 60 and 50 days back. A key synced 55 days
                // ago shows the box and still returns false. One synced 61 days ago skips the box
                // and returns true below.
                if (syncDate != DateTime.MinValue && syncDate < DateTime.Now.AddDays(-50) && syncDate >= DateTime.Now.AddDays(-60))
                {
                    MessageBox.Show("You have content that has not been synced with Lorvator Online for 50 days. After 60 days you will not be able to use the content unless you log in to Lorvator Online.\r\n\r\nIf you do not have consistent access to the internet, contact Lorvator for other licensing options at 1.800.555.0100.", "Lorvator Connect");
                    showedSyncWarning = true;
                }
            }

            if (syncDate != DateTime.MinValue && syncDate < DateTime.Now.AddDays(-60))
            { return true; }

            return false;
        }

        /// <summary>
        /// Returns the text of the covering key, or null when the product is not in the catalogue
        /// or no stored key covers it; an all-zero code is looked up as '0'.
        /// </summary>
        public string GetLicense(string productCode)
        {
            productCode = productCode.TrimStart(new Char[] { '0' });
            if (productCode.Length == 0)
            { productCode = "0"; }

            XmlNode license = GetLicenseNode(productCode);
            if (license == null)
            { return null; }

            return license.InnerText;
        }

        /// <summary>
        /// Finds the stored license covering a product, but only if the product appears in the
        /// catalogue as Content or Range. The code goes into the XPath unquoted, so it is compared
        /// as a number and '5' matches ProductCode='0005'. A license matches on its decoded code,
        /// on the parent element's code, or when its code names a Range holding the product number.
        /// The first match in document order wins.
        /// </summary>
        XmlNode GetLicenseNode(string productCode)
        {
            if (products == null)
            { return null; }

            // specific check first
            XmlNode node = products.SelectSingleNode("descendant::Content[@ProductCode=" + productCode + "]");
            if (node == null)
            { node = products.SelectSingleNode("descendant::Range[@ProductCode=" + productCode + "]"); }

            if (node != null)
            {
                // for child content, like vstudio add-ins, parent will have product code
                string parentProductCode = null;
                // The parent's code lets one key unlock child content nested under a product
                // element.
                if (node.ParentNode.Attributes["ProductCode"] != null)
                { parentProductCode = node.ParentNode.Attributes["ProductCode"].Value; }

                XmlNodeList licNodes = licenses.DocumentElement.SelectNodes("descendant::License");

                // look at all our user license(s) to see if it applies to us
                foreach (XmlNode licNode in licNodes)
                {
                    string userLicProductCode = GetProductCode(licNode.InnerText);                    
                    // Four-part keys decode to padded codes such as '0005'; trimming makes them
                    // comparable with the argument, which callers have already trimmed.
                    if (userLicProductCode != "0")
                    { 
                        userLicProductCode = userLicProductCode.TrimStart(new Char[] { '0' }); 
                    }

                    if (userLicProductCode == productCode || (parentProductCode != null && userLicProductCode == parentProductCode))
                    {
                        return licNode;
                    }
                    else
                    {
                        // Example: if the license's code names a Range with Min 101 and Max 200,
                        // product 150 matches and product 200 does not.
                        ProductCodeRange range = GetRange(userLicProductCode);
                        int numericCode = 0;
                        if (int.TryParse(productCode, out numericCode) && numericCode >= range.Min && numericCode < range.Max)
                        {
                            return licNode;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Takes a full key rather than a code and returns the catalogue element for the product it
        /// decodes to; the padded code such as '0005' still matches numerically in XPath.
        /// </summary>
        public XmlNode GetLicenseDetails(string productKey)
        {
            if (products == null)
                return null;

            XmlNode node = null;

            string productCode = GetProductCode(productKey);

            node = products.SelectSingleNode(String.Format("descendant::Content[@ProductCode={0}]", productCode));
            if (node == null)
                node = products.SelectSingleNode(String.Format("descendant::Range[@ProductCode={0}]", productCode));

            return node;
        }

        /// <summary>
        /// Keys without exactly four parts are read as having the code in their first two
        /// characters. For four-part keys, the third part minus the first gives a value whose
        /// distance from the first part is subtracted from the second. Dividing by 1296 (36²)
        /// yields the code. For '000G-050G-000H-0107': 17 − 16 = 1, then |16 − 1| = 15, 6496 − 15 =
        /// 6481, and 6481 / 1296 = 5, returned as '0005'.
        /// </summary>
        public string GetProductCode(string licenseKey)
        {
            string[] bits = licenseKey.Split(new Char[] { '-' });
            if (bits.Length != 4)
            {
                return licenseKey.Substring(0,2);
            }

            int C = Base36ToInt(bits[0]);
            int D = Base36ToInt(bits[1]);
            int E = Base36ToInt(bits[2]);
            int F = Base36ToInt(bits[3]);

            int tempX = E - C;
            int x = 0;
            if (C > tempX)
                x = C - tempX;
            else
                x = tempX - C;

            int y = D - x;
            int z = y / 1296;
            return z.ToString("D4");
        }

        /// <summary>
        /// Uses the same decoding as GetProductCode but keeps the remainder: for the example key,
        /// 6481 % 1296 = 1 user. Keys without four parts must start with two decimal digits, or
        /// int.Parse throws.
        /// </summary>
        public int GetProductUsers(string licenseKey)
        {
            string[] bits = licenseKey.Split(new Char[] { '-' });
            if (bits.Length != 4)
            {
                return int.Parse(licenseKey.Substring(0, 2)); ;
            }

            int C = Base36ToInt(bits[0]);
            int D = Base36ToInt(bits[1]);
            int E = Base36ToInt(bits[2]);
            int F = Base36ToInt(bits[3]);

            int tempX = E - C;
            int x = 0;
            if (C > tempX)
                x = C - tempX;
            else
                x = tempX - C;

            int y = D - x;
            int z = y / 1296;
            int d = y % 1296;
            return d;
        }

        /// <summary>
        /// Builds a fresh list on each read, one Product per stored key; a missing or unparsable
        /// TimeStamp or SyncDate is traced and leaves that field at its default.
        /// </summary>
        public List<Product> ProductsList
        {
            get
            {
                List<Product> list = new List<Product>();
                XmlNodeList licNodes = licenses.DocumentElement.SelectNodes("descendant::License");
                foreach (XmlNode licNode in licNodes)
                {
                    string productCode = GetProductCode(licNode.InnerText);
                    Product product = new Product();
                    product.Key = licNode.InnerText;
                    product.ProdutCode = productCode;
                    product.Name = GetProductName(productCode);
                    try { product.ExpDate = DateTime.Parse(licNode.Attributes["TimeStamp"].Value); }
                    catch (Exception e) { Trace.WriteLine(e.ToString()); }

                    try { if (licNode.Attributes["SyncDate"] != null) { product.SyncDate = DateTime.Parse(licNode.Attributes["SyncDate"].Value); } }
                    catch (Exception e) { Trace.WriteLine(e.ToString()); }

                    list.Add(product);
                }
                return list;
            }
        }

        /// <summary>
        /// Returns 0 for a null document, a different root element, a missing Version attribute or
        /// a non-numeric value, so any valid positive version compares as newer.
        /// </summary>
        public int ProductsListVersion(XmlDocument productsXmlDoc)
        {
            if (productsXmlDoc == null)
                return 0;

            XmlElement root = productsXmlDoc["LorvatorProducts"];
            if (root == null)
                return 0;

            XmlAttribute versionAttr = root.Attributes["Version"];
            if (versionAttr == null)
                return 0;

            int version = 0;
            int.TryParse(versionAttr.Value, out version);
            return version;
        }

        /// <summary>
        /// Searches Content before Range; a matching element that lacks a Name attribute makes the
        /// Value access throw.
        /// </summary>
        public string GetProductName(string productCode)
        {
            if (products == null)
            { return null; }

            productCode = productCode.TrimStart(new Char[] { '0' });
            if (productCode.Length == 0)
            { productCode = "0"; }

            XmlNode prodNode = products.SelectSingleNode("descendant::Content[@ProductCode=" + productCode + "]");
            if (prodNode != null)
            {
                return prodNode.Attributes["Name"].Value;
            }

            prodNode = products.SelectSingleNode("descendant::Range[@ProductCode=" + productCode + "]");
            if (prodNode != null)
            {
                return prodNode.Attributes["Name"].Value;
            }
            return null;
        }

        /// <summary>
        /// Plain keys added this way expire 60 days from now.
        /// </summary>
        public void AddLicense(string licensekey)
        {
            AddLicense(licensekey, DateTime.Now.AddDays(60), false);
        }

        public void AddOnlineLicense(string licenseKey, DateTime expiration)
        {
            AddLicense(licenseKey, expiration, true);
        }

        /// <summary>
        /// Matches an existing key by exact text. A new key gets a TimeStamp and, if online,
        /// today's SyncDate and Online='True'. An existing key only has its TimeStamp replaced and
        /// keeps any online attributes. The file is rewritten on every call.
        /// </summary>
        public void AddLicense(string licensekey, DateTime expiration, bool onlineLicense)
        {
            XmlNode licNode = licenses.DocumentElement.SelectSingleNode("descendant::License[.=\"" + licensekey + "\"]");
            if (licNode == null)
            {
                XmlElement licEl = licenses.CreateElement("License");
                licEl.InnerText = licensekey;

                XmlAttribute tsAttr = licenses.CreateAttribute("TimeStamp");
                tsAttr.Value = expiration.ToShortDateUSEnglishString();
                licEl.Attributes.Append(tsAttr);

                if (onlineLicense)
                {
                    XmlAttribute syncAttr = licenses.CreateAttribute("SyncDate");
                    syncAttr.Value = DateTime.Now.ToShortDateUSEnglishString();
                    licEl.Attributes.Append(syncAttr);

                    XmlAttribute onlineAttr = licenses.CreateAttribute("Online");
                    onlineAttr.Value = "True";
                    licEl.Attributes.Append(onlineAttr);
                }

                licenses.DocumentElement.AppendChild(licEl);
            }
            else
            {
                licNode.Attributes["TimeStamp"].Value = expiration.ToShortDateUSEnglishString();
            }

            Save();
        }

        /// <summary>
        /// Only four-part keys pass; a key that carries the fifth segment from
        /// AppendExpirationDateToKey is rejected here.
        /// </summary>
        public bool ValidateKey(string licensekey)
        {
            string[] bits = licensekey.Split(("-").ToCharArray());
            if (bits.Length != 4)
            {
                return false;
            }
            return ValidateKey(bits[0], bits[1], bits[2], bits[3]);
        }

        /// <summary>
        /// Removes whichever key GetLicense finds. That key may match through a parent or a Range,
        /// and so can also cover other products.
        /// </summary>
        public void RemoveLicenseWithProductCode(string productCode)
        {
            productCode = productCode.TrimStart(new Char[] { '0' });
            if (productCode.Length == 0)
            { productCode = "0"; }
            string license = GetLicense(productCode);
            if (license == null)
            { return; }

            RemoveLicense(license);
        }

        /// <summary>
        /// Returns DateTime.MinValue when there is no usable expiry. A TimeStamp attribute wins.
        /// Without one, a key that is not online may carry a month and year in its user count,
        /// while an online key stays at MinValue. Parse errors are traced and also leave MinValue.
        /// </summary>
        DateTime GetExpDate(XmlNode licNode)
        {
            DateTime date = DateTime.MinValue;
            if (licNode != null)
            {
                try
                {
                    XmlAttribute tsAttr = licNode.Attributes["TimeStamp"];
                    if (tsAttr != null)
                    {
                        date = Lorvator.Utility.Helpers.ParseDateTime(tsAttr.Value);
                    }
                    else
                    {
                        // if key is not online, try to find date embedded in key
                        if (!GetIsOnline(licNode))
                        {
                            DateTime embeddedExpDate = GetEncodedExpDateFromActivations(licNode.InnerText);
                            if (embeddedExpDate != DateTime.MinValue)
                                date = embeddedExpDate;
                            else
                                return DateTime.MinValue;
                        }
                    }
                }
                catch (Exception e)
                { Trace.WriteLine(e.ToString()); }
            }
            return date;
        }

        /// <summary>
        /// Returns DateTime.MinValue when SyncDate is absent or cannot be parsed.
        /// </summary>
        DateTime GetSyncDate(XmlNode licNode)
        {
            DateTime date = DateTime.MinValue;
            if (licNode != null)
            {
                try
                {
                    XmlAttribute tsAttr = licNode.Attributes["SyncDate"];
                    if (tsAttr != null)
                    {
                        date = Lorvator.Utility.Helpers.ParseDateTime(tsAttr.Value);
                    }
                }
                catch (Exception e)
                { Trace.WriteLine(e.ToString()); }
            }
            return date;
        }

        /// <summary>
        /// True only when the Online attribute parses as a boolean true, in any letter case;
        /// MirrorOnlineLicensesWithLocalCache checks only whether the attribute is present.
        /// </summary>
        bool GetIsOnline(XmlNode licNode)
        {
            bool isOnline = false;
            if (licNode != null)
            {
                try
                {
                    XmlAttribute tsAttr = licNode.Attributes["Online"];
                    if (tsAttr != null)
                    {
                        bool.TryParse(tsAttr.Value, out isOnline);
                    }
                }
                catch (Exception e)
                { Trace.WriteLine(e.ToString()); }
            }
            return isOnline;
        }

        /// <summary>
        /// Example: 1231 users gives month 12 and two-digit year 31, so the result is the last day
        /// of month 12 of year 2000 + 31. The 100–1231 window means month 12 allows years only up
        /// to 31, and 1250 returns MinValue. Starting on day 1, adding a month and subtracting a
        /// day lands on the month's last day.
        /// </summary>
        public DateTime GetEncodedExpDateFromActivations(string licenseKey)
        {
            if (!ValidateKey(licenseKey))
                return DateTime.MinValue;

            // the users value of the key holds the expiration month * 100 plus the two-digit year
            int productUsers = GetProductUsers(licenseKey);
            if (productUsers < 100 || productUsers > 1231)
                return DateTime.MinValue;

            // the hundreds are the expiration month
            int addins = productUsers / 100;
            if (addins > 12)
                return DateTime.MinValue;

            // the remainder of that is the expiration year
            int expYear = productUsers - (addins * 100);
            if (expYear > 99)
                return DateTime.MinValue;

            DateTime date = new DateTime(2000 + expYear, addins, 1);
            date = date.AddMonths(1);
            date = date.AddDays(-1);
            return date;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Prefers the encrypted licenses.qdt and falls back to a plain licenses.dat; with neither
        /// file, licenses stays null and the method returns false. A document older than
        /// LIC_VERSION, or whose Version is unreadable and reads as 0, has its dates rewritten and
        /// is saved encrypted at once.
        /// </summary>
        private bool Load()
        {
            bool loaded = false;

            string licensesPath = Path.Combine(Lorvator.IO.IO.LicenseManagerFolder, "licenses.dat");

            if (File.Exists(licensesFilename))
            {
                licenses = new XmlDocument();
                using (CryptoStream fs = Lorvator.IO.IO.GetDecryptStream(new FileStream(licensesFilename, FileMode.Open, FileAccess.Read)))
                {
                    licenses.Load(fs);
                    loaded = true;
                }
            }
            else if (File.Exists(licensesPath))
            {
                licenses = new XmlDocument();
                licenses.Load(licensesPath);
                loaded = true;
            }

            // update to new version if out of date
            int currVersion = LicenseVersion;
            if (licenses != null && currVersion < LIC_VERSION)
            {
                ConvertExpDatesToUSEnglish();
                LicenseVersion = LIC_VERSION;
                Save();
            }

            return loaded;
        }

        /// <summary>
        /// Reparses each TimeStamp and SyncDate and writes it back through
        /// ToShortDateUSEnglishString, the same form that AddLicense and GetLicenses write.
        /// </summary>
        private void ConvertExpDatesToUSEnglish()
        {
            XmlNodeList licNodes = licenses.DocumentElement.SelectNodes("descendant::License");
            if (licNodes != null)
            {
                foreach (XmlNode licNode in licNodes)
                {
                    // A date that fails to parse comes back as DateTime.MinValue and is written
                    // back in that form.
                    DateTime expDate = GetExpDate(licNode);// the internal DateTimeParser will returns correct date, its abnormal in earlier version.

                    XmlAttribute tsAttr = licNode.Attributes["TimeStamp"];
                    if (tsAttr != null)
                    { tsAttr.Value = expDate.ToShortDateUSEnglishString(); }

                    DateTime syncDate = GetSyncDate(licNode);

                    XmlAttribute syncAttr = licNode.Attributes["SyncDate"];
                    if (syncAttr != null)
                    {
                        syncAttr.Value = syncDate.ToShortDateUSEnglishString();
                    }
                }
            }
        }

        /// <summary>
        /// FileMode.Create truncates, so the whole document replaces the file each time.
        /// </summary>
        private void Save()
        {
            using (CryptoStream fs = Lorvator.IO.IO.GetEncryptStream(new FileStream(licensesFilename, FileMode.Create, FileAccess.Write)))
            {
                licenses.Save(fs);
            }
        }

        /// <summary>
        /// Uses the same fallback as Load: encrypted products.qdt first, else a plain products.xml,
        /// which is saved into products.qdt immediately. With neither file, products keeps its
        /// earlier value, which is null when called from the constructor.
        /// </summary>
        private bool LoadProducts()
        {
            bool loaded = false;

            string productsPath = Path.Combine(Lorvator.IO.IO.LicenseManagerFolder, "products.xml");
            if (File.Exists(productsFilename))
            {
                products = new XmlDocument();
                using (CryptoStream fs = Lorvator.IO.IO.GetDecryptStream(new FileStream(productsFilename, FileMode.Open, FileAccess.Read)))
                {
                    products.Load(fs);
                    loaded = true;
                }
            }
            else if (File.Exists(productsPath))
            {
                products = new XmlDocument();
                products.Load(productsPath);
                loaded = true;

                // convert from unencrypted file to encrypted
                SaveProducts();
            }

            return loaded;
        }

        private void SaveProducts()
        {
            using (CryptoStream fs = Lorvator.IO.IO.GetEncryptStream(new FileStream(productsFilename, FileMode.Create, FileAccess.Write)))
            {
                products.Save(fs);
            }
        }

        /// <summary>
        /// Removes the first License whose text equals the key exactly, and saves even when none
        /// matched.
        /// </summary>
        private void RemoveLicense(string licensekey)
        {

            XmlNode licNode = licenses.DocumentElement.SelectSingleNode("descendant::License[.=\"" + licensekey + "\"]");
            if (licNode != null)
            {
                licNode.ParentNode.RemoveChild(licNode);
            }

            Save();
        }

        /// <summary>
        /// Reads 0 when there is no document or the Version is not a number, and 1 when the
        /// attribute is absent; either way Load sees a value below LIC_VERSION and upgrades.
        /// </summary>
        private int LicenseVersion
        {
            get
            {
                if (licenses == null)
                    return 0;

                XmlElement licensesElem = licenses.DocumentElement;
                if (licensesElem.Attributes["Version"] == null)
                    return 1;

                int licVersion = 1;
                if (!int.TryParse(licensesElem.Attributes["Version"].Value, out licVersion))
                {
                    Trace.WriteLine("License manager: invalid version attribute: " + licensesElem.Attributes["Version"].Value);
                    return 0;
                }

                return licVersion;
            }
            set
            {
                licenses.DocumentElement.SetAttribute("Version", LIC_VERSION.ToString());
            } 
        }

        /// <summary>
        /// Runs only for an authenticated user. A key from the service is added when new. A stored
        /// key has its expiry raised but never lowered, its SyncDate set to today, and is marked
        /// Online. Afterwards, stored online keys that the service no longer lists are dropped.
        /// </summary>
        void GetLicenses()
        {
            // ws authenticated
            if (!InitWS())
            { return; }

            // get licenses online
            string strOnlineUID = APOWSManager.OnlineUserInformation.AccountInformation.OnlineID.Value.ToString();
            string strXml = APOWSManager.MainWS.ws_GetUserLicenses(strOnlineUID);
            if (strXml == null || strXml.Length == 0)
            { return; }

            XmlDocument keysDoc = new XmlDocument();
            // Clearing the resolver stops the document from fetching external resources while it
            // loads.
            keysDoc.XmlResolver = null;
            keysDoc.LoadXml(strXml);
            XmlNodeList user_keys = keysDoc.DocumentElement.SelectNodes("descendant::Key");

            bool saveRequired = false;
            // ensure we have these keys in our licenses from the user
            foreach (XmlNode apowsKeyNode in user_keys)
            {
                string strKey = apowsKeyNode.InnerText;
                // Every Key element must carry an ExpireDate attribute; an unparsable date only
                // skips that key.
                string strExpDate = (apowsKeyNode.Attributes["ExpireDate"]).Value;


                DateTime apowsExpDate;
                try
                { apowsExpDate = Lorvator.Utility.Helpers.ParseDateTime(strExpDate); }
                catch (Exception)
                {
                    Trace.WriteLine("Bad expiration date from online: " + strExpDate);
                    continue;
                }

                XmlNode localKeyNode = licenses.DocumentElement.SelectSingleNode("descendant::License[.=\"" + strKey + "\"]");
                if (localKeyNode == null)
                {
                    // AddOnlineLicense saves on its own; the flag also triggers the save after the
                    // loop.
                    AddOnlineLicense(strKey, apowsExpDate);
                    saveRequired = true;
                }
                else
                {
                    // exists in user licenses, check for expiration update
                    DateTime localExpDate = GetExpDate(localKeyNode);
                    // A later service date replaces the local one and an earlier one is ignored,
                    // so expiry only moves forward here.
                    if (apowsExpDate > localExpDate)
                    {
                        // Create the "TimeStamp" attribute if it doesn't exist.
                        if (localKeyNode.Attributes["TimeStamp"] == null)
                        {
                            XmlAttribute tsAttr = licenses.CreateAttribute("TimeStamp");
                            localKeyNode.Attributes.Append(tsAttr);
                        }

                        localKeyNode.Attributes["TimeStamp"].Value = apowsExpDate.ToShortDateUSEnglishString();
                    }

                    // set as online key if not yet
                    if (localKeyNode.Attributes["SyncDate"] == null)
                    {
                        XmlAttribute syncAttr = licenses.CreateAttribute("SyncDate");
                        localKeyNode.Attributes.Append(syncAttr);
                    }

                    DateTime syncDate = GetSyncDate(localKeyNode);
                    // Only a change of calendar day rewrites SyncDate and sets saveRequired.
                    if (syncDate.Date != DateTime.Now.Date)
                    {
                        localKeyNode.Attributes["SyncDate"].Value = DateTime.Now.ToShortDateUSEnglishString();
                        saveRequired = true;
                    }

                    if (localKeyNode.Attributes["Online"] == null)
                    {
                        XmlAttribute onlineAttr = licenses.CreateAttribute("Online");
                        onlineAttr.Value = "True";
                        localKeyNode.Attributes.Append(onlineAttr);
                    }
                }
            }

            if (saveRequired)
                Save();

            // Runs even when nothing changed above, and it saves, so every completed sync writes
            // the file.
            MirrorOnlineLicensesWithLocalCache(keysDoc);
        }

        bool InitWS()
        {
            if (!APOWSManager.IsAuthenticated)
                return false;

            return true;
        }

        /// <summary>
        /// Gathers stored keys that have any Online attribute into a separate list first, then
        /// removes each one whose text matches no service key, ignoring case. Saves
        /// unconditionally.
        /// </summary>
        void MirrorOnlineLicensesWithLocalCache(XmlDocument OnlineOnlyKeys)
        {
            //Get a list of online licences in local licences doc
            List<XmlNode> liclenseSet = new List<XmlNode>();
            XmlNodeList LocalLicences = licenses.DocumentElement.SelectNodes("descendant::License");

            foreach (XmlNode localLicense in LocalLicences)
            {
                if (localLicense.Attributes["Online"] != null)
                    liclenseSet.Add(localLicense);
            }

            //check if each online licence is still valid according to synced results, remove if not
            foreach (XmlNode OnlineLicence in liclenseSet)
            {
                string localKey = OnlineLicence.InnerText;
                XmlNode apowsKeyFoundinLocal = null;
                // The absolute path compares only Key elements that sit directly under a Keys root
                // element.
                XmlNodeList apowsOnlineLicences = OnlineOnlyKeys.SelectNodes("/Keys/Key");
                foreach (XmlNode apowsKeyNode in apowsOnlineLicences)
                {
                    if (String.Compare(OnlineLicence.InnerText, apowsKeyNode.InnerText, true) == 0)
                    {
                        apowsKeyFoundinLocal = OnlineLicence;
                        break;
                    }
                }
                if (apowsKeyFoundinLocal == null)
                {
                    OnlineLicence.ParentNode.RemoveChild(OnlineLicence);
                }
            }

            Save();
        }

        /// <summary>
        /// Sends the current catalogue version, replaces the catalogue with any non-empty XML that
        /// comes back and saves it encrypted; load errors are traced.
        /// </summary>
        public void GetLatestProductXMLFromOnline()
        {
            if (!InitWS())
            { return; }

            string productsXml = APOWSManager.MainWS.ws_GetLatestProductXML(ProductsListVersion(products));
            if (!string.IsNullOrEmpty(productsXml))
            {
                try
                {
                    if (products == null)
                        products = new XmlDocument();

                    products.XmlResolver = null;
                    products.LoadXml(productsXml);
                    SaveProducts();
                }
                catch (Exception e)
                { Trace.WriteLine("Could not load products xml from online.\r\n" + e.ToString()); }
            }
        }

        /// <summary>
        /// Compares the bundled Products.qdt with the loaded catalogue and copies it over
        /// products.qdt when its version is higher. The file is looked for under the install path,
        /// or beside the executable when absent there.
        /// </summary>
        void CheckForNewerLocalProductsXML()
        {
            int localVersion = ProductsListVersion(products);
            string startupProductsPath = Path.Combine(Lorvator.Utility.Helpers.GetInstallPath(), "Products.qdt");
            XmlDocument productsStartup = null;

            // Once a non-zero version is cached, later calls skip reading the file and
            // productsStartup stays null.
            if (startupPathProductsXmlVersion == 0)
            {
                if (!File.Exists(startupProductsPath))
                {
                    // try the startup folder for debugging
                    startupProductsPath = Path.Combine(Application.StartupPath, "Products.qdt");
                    if (!File.Exists(startupProductsPath))
                    {
                        Trace.WriteLine("Missing Products.qdt in startup folder.");
                        return;
                    }
                }

                // get version
                productsStartup = new XmlDocument();
                try
                {
                    using (CryptoStream fs = Lorvator.IO.IO.GetDecryptStream(new FileStream(startupProductsPath, FileMode.Open, FileAccess.Read)))
                    {
                        productsStartup.Load(fs);
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.ToString());
                    Trace.WriteLine("Invalid Products.qdt in startup folder.");
                    return;
                }

                startupPathProductsXmlVersion = ProductsListVersion(productsStartup);
            }

            // if new version, copy the updated version to the local licenses filder products.qdt
            if (startupPathProductsXmlVersion > localVersion)
            {
                // overwrite check file
                Lorvator.IO.IO.CopyFile(startupProductsPath, productsFilename);

                if (File.Exists(productsFilename))
                {
                    // Uses the document already parsed from the bundled file instead of reading
                    // the copied file back.
                    products = productsStartup;
                }
            }
            else
            {
                productsStartup = null;
            }
        }

        /// <summary>
        /// Imports keys kept by older content. A Base64 registry value holds ASCII XML of Content
        /// entries whose children must appear in the order ProductCode, ProductName,
        /// ActivationCode. A product with no local key gets the stored key. When that key is '---'
        /// or fails ValidateKey, a new key for one user and order 1 is generated instead. A read
        /// error is traced and ends the loop, keeping entries already imported.
        /// </summary>
        private void LoadInteractLicenses()
        {
            try
            {
                RegistryKey interactLicenseKey = Registry.ClassesRoot.OpenSubKey(@"CLSID\{B2C1FE21-7483-488e-B640-22C804BB7283}", false);
                if (interactLicenseKey != null)
                {
                    object val = null;
                    val = interactLicenseKey.GetValue("intfregx");
                    if (val != null)
                    {
                        XmlTextReader reader = null;
                        try
                        {
                            byte[] buffer = Convert.FromBase64String(val.ToString());
                            reader = new XmlTextReader(new StringReader(Encoding.ASCII.GetString(buffer)));
                            reader.XmlResolver = null;
                            reader.WhitespaceHandling = WhitespaceHandling.None;
                            reader.MoveToContent();
                            reader.ReadStartElement();
                            // Stops at the closing root element or at the end of input.
                            while (!reader.EOF
                                && reader.Name != "Interact")
                            {
                                reader.ReadStartElement("Content");
                                string productID = reader.ReadElementString("ProductCode");
                                string productName = reader.ReadElementString("ProductName");
                                string keycode = reader.ReadElementString("ActivationCode");
                                reader.ReadEndElement(); //content

                                // i3583 - older interact content (Improv, e.g.) may have bad 6.0 keys. check here.
                                string licCode = keycode;
                                string loadedKeyCode = GetLicense(productID);
                                if (loadedKeyCode == null || loadedKeyCode.Length == 0)
                                {
                                    // generate a real 6.0 key for the old content
                                    if (keycode == "---" || !ValidateKey(keycode))
                                    {
                                        licCode = GenerateKey(Convert.ToInt32(productID), 1, 1);
                                    }
                                    // Imported keys are given an expiry 1000 years ahead.
                                    AddLicense(licCode, DateTime.Now.AddYears(1000), false);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine(e.ToString());
                        }
                        if (reader != null)
                        {
                            reader.Close();
                        }
                    }
                    interactLicenseKey.Close();

                    // look at all activity folders for any *.dat files
                    string oldActivFolder = GetOldInteractActivitiesFolder();
                    // The folder scan runs only when the registry key above exists; the first line
                    // of each .dat file is added as a key.
                    if (Directory.Exists(oldActivFolder))
                    {
                        foreach (string oldLicFilePath in Directory.GetFiles(oldActivFolder, "*.dat"))
                        {
                            StreamReader rdr = new StreamReader(oldLicFilePath.ToString());
                            string key = rdr.ReadLine();
                            rdr.Close();

                            AddLicense(key, DateTime.Now.AddYears(1000), false);
                        }
                    }
                }
            }
            catch (Exception e) { Trace.WriteLine(e.ToString()); }
        }

        /// <summary>
        /// Returns a built-in default folder unless the registry holds an Activities Folder value,
        /// which replaces it.
        /// </summary>
        private string GetOldInteractActivitiesFolder()
        {
            string result = @"C:\Program Files\Lorvator\Lorvator Interact\Activities";

            try
            {
                RegistryKey interactKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\LORVATOR\INTERACT\6.0\SETTINGS", false);
                if (interactKey != null)
                {
                    object val = interactKey.GetValue("Activities Folder");
                    if (val != null)
                    {
                        result = val.ToString();
                    }
                    interactKey.Close();
                }
            }
            catch (Exception e)
            { Trace.WriteLine(e.ToString()); }

            return result;
        }

        /// <summary>
        /// Checks the seed digit rule and a checksum: D must equal A/4 + B/5 + (C − A)/6, using
        /// integer division. For the example key: 16/4 + 6496/5 + 1/6 = 4 + 1299 + 0 = 1303,
        /// written as '0107'.
        /// </summary>
        private bool ValidateKey(string A, string B, string C, string D)
        {
            int ia = Base36ToInt(A);
            int ib = Base36ToInt(B);
            int ic = Base36ToInt(C);
            int id = Base36ToInt(D);

            if (!ValidSeed(ia))
                return false;

            int iTempX = ic - ia;
            int ix, iy, iz;

            if (ia > iTempX)
                ix = ia - iTempX;
            else
                ix = iTempX - ia;

            iy = ib - ix;
            iz = iy / 1296;

            int diy = iy % 1296;

            if ((ia / 4) + (ib / 5) + (iTempX / 6) != id)
                return false;

            return true;
        }

        /// <summary>
        /// Upper-case digits only; a lower-case character finds no entry in GetIndex.
        /// </summary>
        private void FillBase36()
        {
            Base36 = new string[36];
            Base36[0] = "0";
            Base36[1] = "1";
            Base36[2] = "2";
            Base36[3] = "3";
            Base36[4] = "4";
            Base36[5] = "5";
            Base36[6] = "6";
            Base36[7] = "7";
            Base36[8] = "8";
            Base36[9] = "9";
            Base36[10] = "A";
            Base36[11] = "B";
            Base36[12] = "C";
            Base36[13] = "D";
            Base36[14] = "E";
            Base36[15] = "F";
            Base36[16] = "G";
            Base36[17] = "H";
            Base36[18] = "I";
            Base36[19] = "J";
            Base36[20] = "K";
            Base36[21] = "L";
            Base36[22] = "M";
            Base36[23] = "N";
            Base36[24] = "O";
            Base36[25] = "P";
            Base36[26] = "Q";
            Base36[27] = "R";
            Base36[28] = "S";
            Base36[29] = "T";
            Base36[30] = "U";
            Base36[31] = "V";
            Base36[32] = "W";
            Base36[33] = "X";
            Base36[34] = "Y";
            Base36[35] = "Z";
        }

        // appends "-" followed by the number of years in hex, half of it (rounded up) in hex
        // and two random base 36 chars
        public string AppendExpirationDateToKey(string productKey, int numYears)
        {
            string newKey = productKey;
            double halfYear = ((double)numYears / (double)2);
            halfYear += 0.5;
            // Math.Round rounds halves to even. So 3 years gives 2.0, written '2'. 4 years gives
            // 2.5, which rounds to 2. 10 years gives 5.5, which rounds to 6, producing '-A6'
            // followed by two random digits.
            halfYear = Math.Round(halfYear);
            string hexNumYears = numYears.ToString("X");
            string hexHalf = int.Parse(halfYear.ToString()).ToString("X");
            Random random = new Random();
            string rnd1 = Base36[random.Next(0, 35)];
            string rnd2 = Base36[random.Next(0, 35)];
            string hexExpirationStr = String.Format("-{0}{1}{2}{3}",hexNumYears,hexHalf,rnd1,rnd2);
            return newKey + hexExpirationStr;
        }

        /// <summary>
        /// Reads the first two characters of the fifth part as hex and returns the first when the
        /// second equals its rounded half, using the same rounding as AppendExpirationDateToKey.
        /// Otherwise, and for keys without exactly five parts, it returns -1. Example: '...-32XY'
        /// gives 3, whose half 2.0 rounds to 2, a match, so 3 is returned.
        /// </summary>
        public int GetExpirationYearValue(string productKey)
        {
            int retVal = -1;

            string[] keyParts = productKey.Split(new char[] { '-' });
            if (keyParts.Length == 5)
            {
                int firstDigit = (Convert.ToInt32(keyParts[4][0].ToString(),16));
                int secondDigit = Convert.ToInt32(keyParts[4][1].ToString(), 16);
                double halfFirst = firstDigit / 2.0 + .5;
                if (Math.Round(halfFirst) == secondDigit)
                {
                    retVal = firstDigit;
                }
            }

            return retVal;
        }

        // computes the product activation key
        public string GenerateKey(int ProductID, int NumClients, int Order)
        {
            if (Order == 0)
                Order = 50000;

            int nA, nB, nC;
            Random rndGen = new Random();

            int ia = 0;
            nA = nB = 0;

            // Keeping the seed below this bound keeps the second part within MAX_NUM whenever the
            // seed exceeds Order; the checks below catch the remaining cases.
            int corP = MAX_NUM - (ProductID * 1296) - NumClients;
            // Draws until ValidSeed accepts: 16 passes because 1 + 6 = 7, while 10 does not.
            do
            {
                ia = rndGen.Next(corP);
            }
            while (!ValidSeed(ia));

            string sA = IntToBase36(ia);

            if (ia > Order)
            {
                nA = ia - Order;
            }
            else
            {
                nA = Order - ia;
            }

            // The second part becomes |seed − Order| + ProductID·1296 + NumClients, which
            // GetProductCode and GetProductUsers split apart again. With ProductID 5, one client,
            // order 1 and seed 16: 15 + 6480 + 1 = 6496.
            nA += ProductID * 1296;
            nA += NumClients;

            // Returns an empty string instead of a key when any part would need more than four
            // base-36 digits.
            if (nA > MAX_NUM)
            {
                return string.Empty;
            }

            string sB = IntToBase36(nA);

            nB = Order + ia;

            if (nB > MAX_NUM)
            {
                return string.Empty;
            }

            string sC = IntToBase36(nB);

            // ValidateKey recomputes this checksum. For the example, 4 + 1299 + 0 = 1303, giving
            // the key '000G-050G-000H-0107'.
            nC = ia / 4 + nA / 5 + Order / 6;

            if (nC > MAX_NUM)
            {
                return string.Empty;
            }

            string sD = IntToBase36(nC);

            return String.Format("{0}-{1}-{2}-", sA, sB, sC) + sD;
        }

        /// <summary>
        /// Accepts numbers whose decimal digit sum is a multiple of 7, such as 16 and 25; 0 also
        /// passes because its digit sum is 0.
        /// </summary>
        private bool ValidSeed(int iNumber)
        {
            int iSum = 0;
            for (; iNumber > 0; iNumber /= 10) { iSum += iNumber % 10; }

            if (iSum % 7 == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Emits digits least significant first, then reverses them and left-pads to four. Example:
        /// 6496 yields 'G', '0', '5', reversed to '50G' and padded to '050G'. Larger values keep
        /// all their digits, and the 256-step guard bounds the loop.
        /// </summary>
        private string IntToBase36(int ID)
        {
            int count = 0;
            string s = String.Empty;

            while (ID > 0 && count++ < 256)
            {
                s += Base36[ID % 36];
                ID /= 36;
            }

            s = Reverse(s);

            s = s.PadLeft(4, '0');

            return s;
        }

        /// <summary>
        /// Reads exactly the first four characters as base-36 digits, most significant first,
        /// weighted 36³ = 46656 down to 1. For example '050G' gives 5·1296 + 16 = 6496. Shorter
        /// strings throw, and extra characters are ignored.
        /// </summary>
        private int Base36ToInt(string number)
        {
            int n1 = GetIndex(number[0].ToString()) * 46656;
            int n2 = GetIndex(number[1].ToString()) * 1296;
            int n3 = GetIndex(number[2].ToString()) * 36;
            int n4 = GetIndex(number[3].ToString());

            return n1 + n2 + n3 + n4;
        }
        /// <summary>
        /// Recursive: 'ABC' becomes Reverse('BC') + 'A', which is 'CBA'; a single character ends
        /// the recursion.
        /// </summary>
        public static string Reverse(string str)
        {
            if (1 == str.Length)
            {
                return str;
            }
            else
            {
                return Reverse(str.Substring(1)) + str.Substring(0, 1);
            }

        }
        /// <summary>
        /// Linear search of the digit table; returns -1 for any character not in it.
        /// </summary>
        private int GetIndex(string search)
        {
            for (int i = 0; i < 36; i++)
            {
                if (Base36[i].CompareTo(search) == 0)
                {
                    return i;
                }
            }

            return -1;
        }

        #endregion Private Methods

        /// <summary>
        /// Path of the encrypted licenses file that Save writes, even when Load read the plain
        /// fallback.
        /// </summary>
        public string MainLicenseFilePath
        {
            get { return licensesFilename; }
        }
    }
}

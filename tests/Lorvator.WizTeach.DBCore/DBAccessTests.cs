using System;
using System.IO;
using System.Reflection;
using Lorvator.WizTeach.DBCore;
using Xunit;

namespace Tests.WizTeachDBCore
{
    public class DBAccessTests
    {
        static readonly string ConnectionFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        // A closed loopback port; the short timeout keeps each failed open under a second.
        const string Server = "127.0.0.1,1;Connect Timeout=1";

        // The connection file's fixed place is C:\ (a drive Mono has not): point each DBAccess at a temp file.
        static DBAccess NewDB()
        {
            var db = new DBAccess();
            typeof(DBAccess).GetField("_WizTeachAccessDBFile", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(db, ConnectionFile);
            return db;
        }

        [Fact]
        public void SavedConnectionFileIsReadBackIntoConnectionStrings()
        {
            try
            {
                NewDB().SaveRegKey(true, Server, "WizTeach", "", "", "00-11");
                Assert.DoesNotContain("WizTeach", File.ReadAllText(ConnectionFile));
                var db = NewDB();
                Assert.Equal("OK", db.StartRegKey());
                Assert.Equal("Server=" + Server + ";Database=WizTeach;Integrated Security=True;", db.getSQLConn());

                NewDB().SaveRegKey(false, Server, "WizTeach", "sa", "pw", "00-11");
                db = NewDB();
                Assert.Equal("OK", db.StartRegKey());
                Assert.Equal("data source=" + Server + ";initial catalog=WizTeach;persist security info=False;user id=sa;Password=pw", db.getSQLConn());

                // On a fresh thread: Mono's pooled threads can carry a finished ambient transaction left by
                // earlier WCF tests, and SqlConnection.Open reads Transaction.Current.
                string message = null;
                Exception thrown = null;
                var thread = new System.Threading.Thread(() =>
                {
                    try { message = db.TestConnection(false, Server, "WizTeach", "sa", "pw"); } catch (Exception e) { message = e.ToString(); }
                    try { db.GetDateOption("ABCD-EFGH"); } catch (Exception e) { thrown = e; }
                });
                thread.Start();
                thread.Join();
                Assert.StartsWith("Message: ", message);
                Assert.IsType<ApplicationException>(thrown);
            }
            finally
            {
                File.Delete(ConnectionFile);
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using AcademicBenchmarkService;
using Lorvator.Standards;
using Xunit;

namespace Tests.LorvatorStandards
{
    // The forms and the in-process service host run alone, not beside other tests' WinForms work.
    [CollectionDefinition("Standards forms", DisableParallelization = true)]
    public class StandardsFormsCollection
    {
    }

    [Collection("Standards forms")]
    public class StandardsTests
    {
        static readonly string Topic = Guid.NewGuid().ToString().ToUpper();

        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        static string Standards(string state, string docID, string topicID, string text)
        {
            return "<STANDARDS id=\"" + docID + "\"><STATE code=\"" + state + "\">" + state + "</STATE><SUBJECT>Math</SUBJECT>" +
                "<TITLE>Standards</TITLE><YEAR>2010</YEAR><STANDARD id=\"" + Guid.NewGuid() + "\"><GRADE>Grade 3</GRADE>" +
                "<TOPIC id=\"" + topicID + "\" state_num=\"1\" label=\"Strand\">" + text + "</TOPIC></STANDARD></STANDARDS>";
        }

        static void WriteQsf(string path, string xml)
        {
            File.WriteAllBytes(path, Lorvator.IO.IO.EncryptQSF(xml));
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        [Fact]
        public void XmlStandardLoadsQsfAndXmlAndTakesTheQsfOfAnXml()
        {
            string dir = TempDir();
            WriteQsf(Path.Combine(dir, "ca.qsf"), Standards("CA", Guid.NewGuid().ToString(), Topic, "Add fractions"));
            XmlStandard qsf = new XmlStandard(dir, "ca.qsf");
            Assert.True(qsf.Loaded);
            Assert.Equal("CA Math - Standards (2010)", qsf.GetStandardFile().Text);
            Assert.Equal(new[] { "CA", "Grade 3", "1. Add fractions" },
                qsf.GetListViewItem(new Guid(Topic)).SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));

            File.WriteAllText(Path.Combine(dir, "ny.xml"), Standards("NY", Guid.NewGuid().ToString(), Topic, "Add"));
            Assert.Equal("NY", new XmlStandard(dir, "ny.xml").State);

            // a .QSF beside the .xml is read instead, and the plain file goes
            WriteQsf(Path.Combine(dir, "ny.QSF"), Standards("NJ", Guid.NewGuid().ToString(), Topic, "Add"));
            Assert.Equal("NJ", new XmlStandard(dir, "ny.xml").State);
            Assert.False(File.Exists(Path.Combine(dir, "ny.xml")));
        }

        [Fact]
        public void XmlStandardsListsTheFolderQsfFiles()
        {
            string dir = TempDir();
            WriteQsf(Path.Combine(dir, "ca.qsf"), Standards("CA", Guid.NewGuid().ToString(), Topic, "Add"));
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "");
            XmlStandards.StandardFolder = dir;
            try
            {
                Assert.Equal(new[] { Path.Combine(dir, "ca.qsf") }, new XmlStandards().InstalledStandards());
                Assert.True(new XmlStandards().StandardInstalled("ca.xml"));
                Assert.False(new XmlStandards().StandardInstalled("tx.qsf"));
            }
            finally
            {
                XmlStandards.StandardFolder = null;
            }
        }

        [Fact]
        public void CategoryFileLoadsQcfUnderItsCategoriesName()
        {
            string dir = TempDir();
            Guid number = Guid.NewGuid(), fractions = Guid.NewGuid();
            File.WriteAllText(Path.Combine(dir, "Math_Categories_1.qcf"),
                "<Categories><Category ID=\"" + number + "\"><![CDATA[Number]]><Keywords><Keyword>count</Keyword></Keywords>" +
                "<Category ID=\"" + fractions + "\"><![CDATA[Fractions]]></Category></Category></Categories>");

            CategoryFile file = new CategoryFile(Path.Combine(dir, "Math_Objectives_1.qcf"));
            Assert.True(file.Loaded);
            Assert.Equal("Fractions", file[fractions]);
            Assert.Equal(number, file.GetParentID(fractions));
            Assert.Equal(new[] { fractions.ToString(), null, "Number", "Fractions" }, file.GetItem(fractions).Skip(1));

            TreeView tree = new TreeView();
            file.PopulateTree(tree);
            CategoryNode node = (CategoryNode)tree.Nodes[0];
            Assert.Equal(new[] { "count" }, node.Keywords);
            Assert.Equal("Fractions", node.Nodes[0].Text);
        }

        [Fact]
        public void StandardsFormAssignsTheSelectedStandard()
        {
            string dir = TempDir();
            WriteQsf(Path.Combine(dir, "ca.qsf"), Standards("CA", Guid.NewGuid().ToString(), Topic, "Add fractions"));
            XmlStandards.StandardFolder = dir;
            StandardEventArgs raised = null;
            try
            {
                using (StandardsForm form = new StandardsForm())
                {
                    form.StandardEvent += (s, e) => raised = e;
                    form.Show();
                    Field<Button>(form, "buttonAdd").PerformClick();
                }
            }
            finally
            {
                XmlStandards.StandardFolder = null;
            }
            Assert.Equal(StandardEventType.AssignStandards, raised.Type);
            Assert.Equal("ca.qsf", raised.StandardTable);
            Assert.Equal(new Guid(Topic), new Guid(raised.Standards.FirstChild.InnerText));
        }

        [Fact]
        public void StandardsFormDoneAppliesTheAssignedList()
        {
            string dir = TempDir();
            WriteQsf(Path.Combine(dir, "ca.qsf"), Standards("CA", Guid.NewGuid().ToString(), Topic, "Add fractions"));
            XmlStandards.StandardFolder = dir;
            StandardEventArgs raised = null;
            try
            {
                using (StandardsForm form = new StandardsForm())
                {
                    form.StandardEvent += (s, e) => raised = e;
                    form.Show();
                    Field<Button>(form, "buttonDone").PerformClick();
                }
            }
            finally
            {
                XmlStandards.StandardFolder = null;
            }
            Assert.Equal(StandardEventType.AssignStandards, raised.Type);
            Assert.Equal("ca.qsf", raised.StandardTable);
        }

        [Fact]
        public void StandardMappingFormSearchesTheServiceAndAssigns()
        {
            string dir = TempDir(), caID = Guid.NewGuid().ToString(), nyTopic = Guid.NewGuid().ToString().ToUpper();
            string fractions = Guid.NewGuid().ToString().ToUpper(), count = Guid.NewGuid().ToString().ToUpper();
            string ca = "<STANDARDS id=\"" + caID + "\"><STATE code=\"CA\">CA</STATE><STANDARD id=\"" + Guid.NewGuid() + "\"><GRADE>3</GRADE>" +
                "<TOPIC id=\"" + Topic + "\">Add fractions</TOPIC><TOPIC id=\"" + fractions + "\">Compare fractions</TOPIC>" +
                "<TOPIC id=\"" + count + "\">Count to 100</TOPIC></STANDARD></STANDARDS>";
            WriteQsf(Path.Combine(dir, "ca.qsf"), ca);

            AcademicBenchmarkServiceStandIn service = new AcademicBenchmarkServiceStandIn();
            foreach (string xml in new[] { ca, Standards("NY", Guid.NewGuid().ToString(), nyTopic, "Add fractions") })
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                service.AddStandards(doc);
            }
            service.AddAsset("numbers", "count");
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "net.tcp://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/AcademicBenchmarkService";
            probe.Stop();
            service.Start(url);

            Lorvator.Standards.Properties.Settings.Default.AcademicBenchmarkServiceUrl = url;
            Lorvator.Standards.Properties.Settings.Default.LastMapping = "ca.qsf";
            XmlStandards.StandardFolder = dir;
            StandardEventArgs raised = null;
            try
            {
                using (StandardMappingForm form = new StandardMappingForm())
                {
                    form.StandardEvent += (s, e) => raised = e;
                    form.Show();
                    // CA's Count to 100 maps to nothing; the NY topic's match is still listed.
                    form.StandardIDs.Add(count);
                    form.StandardIDs.Add(nyTopic);
                    form.Keywords.Add("compare");
                    form.CategoryIDs.Add("numbers");
                    Field<Button>(form, "radButtonSearch").PerformClick();

                    Telerik.WinControls.UI.RadGridView results = Field<Telerik.WinControls.UI.RadGridView>(form, "radGridViewResults");
                    Assert.Equal(new[] { Topic, fractions, count }, results.Rows.Select(r => (string)r.Tag).OrderBy(t => t == Topic ? 0 : t == fractions ? 1 : 2));
                    int row = results.Rows.First(r => (string)r.Tag == fractions).Index;
                    typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(results, new object[] { new DataGridViewCellEventArgs(0, row) });
                    Field<Button>(form, "radButtonApply").PerformClick();
                }
            }
            finally
            {
                XmlStandards.StandardFolder = null;
                service.Stop();
            }
            Assert.Equal(StandardEventType.AssignStandards, raised.Type);
            Assert.Equal("ca.qsf", raised.StandardTable);
            Assert.Equal(fractions, raised.Standards.InnerText);
        }
    }
}

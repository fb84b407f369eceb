using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Interact.Design.Categories;
using Lorvator.Standards;

namespace Interact.Design
{
    /// <summary>
    /// An activity: its properties and its slide sets (one question each). Written as
    /// /Activity (attributes and Properties) with /Activity/Questions/Question, one per slide set,
    /// the layout other parts read (QAPHelpers).
    /// </summary>
    public class InteractDocument
    {
        private string id = Guid.NewGuid().ToString();
        private string version = "1.0";
        private string name = string.Empty;
        private string fileName = string.Empty;
        private string description = string.Empty;
        private string heading = string.Empty;
        private string author = string.Empty;
        private uint testNumber;
        private int gradeLevel;
        private DateTime creationDate = DateTime.Today;
        private ActivityType activityType;
        private ActivityDesignation designation;
        private List<string> keywords = new List<string>();
        private List<string> linkedActivities = new List<string>();
        private List<string> prerequisites = new List<string>();
        private SlideSetCollection slideSets;
        private bool dirty;

        public event EventHandler DirtyChanged;

        public InteractDocument()
        {
            slideSets = new SlideSetCollection(this);
        }

        public string ID { get { return id; } set { id = value; } }
        public string Version { get { return version; } set { version = value; } }
        public string Name { get { return name; } set { name = value; } }
        public string FileName { get { return fileName; } set { fileName = value; } }
        public string Description { get { return description; } set { description = value; } }
        public string Heading { get { return heading; } set { heading = value; } }
        public string Author { get { return author; } set { author = value; } }
        public uint TestNumber { get { return testNumber; } set { testNumber = value; } }
        public int GradeLevel { get { return gradeLevel; } set { gradeLevel = value; } }
        public DateTime CreationDate { get { return creationDate; } set { creationDate = value; } }
        public ActivityType ActivityType { get { return activityType; } set { activityType = value; } }
        public ActivityDesignation Designation { get { return designation; } set { designation = value; } }
        public List<string> Keywords { get { return keywords; } }
        public List<string> LinkedActivities { get { return linkedActivities; } }
        public List<string> Prerequisites { get { return prerequisites; } }
        public SlideSetCollection SlideSets { get { return slideSets; } }

        public bool Dirty
        {
            get { return dirty; }
            set
            {
                bool changed = dirty != value;
                dirty = value;
                if (changed && DirtyChanged != null)
                    DirtyChanged(this, EventArgs.Empty);
            }
        }

        public uint TotalPoints
        {
            get
            {
                uint total = 0;
                foreach (SlideSet s in slideSets)
                    total += s.Points;
                return total;
            }
        }

        /// <summary>The names of the categories of the slide set, or of all the activity's slide sets when it has none.</summary>
        public string GetCategoryTextForSlideSetOrActivity(SlideSet slideSet)
        {
            List<string> names = new List<string>();
            if (slideSet != null)
                AddCategoryNames(slideSet.Categories, names);
            if (names.Count == 0)
                foreach (SlideSet s in slideSets)
                    AddCategoryNames(s.Categories, names);
            return string.Join(", ", names.ToArray());
        }

        private static void AddCategoryNames(CategoryCollection categories, List<string> names)
        {
            foreach (KeyValuePair<string, List<Category>> kv in categories)
            {
                string path = Path.Combine(CategoryFile.CategoriesFolder ?? "", kv.Key);
                if (!File.Exists(path))
                    continue;
                CategoryFile file = new CategoryFile(path);
                foreach (Category c in kv.Value)
                {
                    string n = file[c.ID];
                    if (n != null && !names.Contains(n))
                        names.Add(n);
                }
            }
        }

        /// <summary>The standards of the activity's slide sets, from the state's standards files.</summary>
        public string GetStandardsText(string state)
        {
            List<string> ids = new List<string>();
            foreach (SlideSet s in slideSets)
                foreach (string file in s.Standards.StandardFileNamesForStateAbbreviation(state))
                    foreach (string standardID in s.Standards[file])
                        if (!ids.Contains(standardID))
                            ids.Add(standardID);
            return string.Join(", ", ids.ToArray());
        }

        public void Serialize(XmlWriter w)
        {
            w.WriteStartElement("Activity");
            w.WriteAttributeString("ID", id);
            w.WriteAttributeString("Version", version);
            w.WriteAttributeString("Type", activityType.ToString());
            w.WriteAttributeString("Category", designation.ToString());
            w.WriteStartElement("Properties");
            w.WriteElementString("Name", name);
            w.WriteElementString("Description", description);
            w.WriteElementString("Heading", heading);
            w.WriteElementString("Author", author);
            w.WriteElementString("TestNumber", testNumber.ToString());
            w.WriteElementString("GradeLevel", gradeLevel.ToString());
            w.WriteElementString("CreationDate", creationDate.ToString("yyyy-MM-dd"));
            WriteList(w, "Keywords", "Keyword", keywords);
            WriteList(w, "LinkedActivities", "Activity", linkedActivities);
            WriteList(w, "Prerequisites", "Activity", prerequisites);
            w.WriteEndElement();
            w.WriteStartElement("Questions");
            foreach (SlideSet s in slideSets)
                s.Serialize(w);
            w.WriteEndElement();
            w.WriteEndElement();
        }

        private static void WriteList(XmlWriter w, string listName, string itemName, List<string> items)
        {
            w.WriteStartElement(listName);
            foreach (string item in items)
                w.WriteElementString(itemName, item);
            w.WriteEndElement();
        }

        public void Deserialize(XmlDocument doc)
        {
            XmlElement activity = doc.DocumentElement;
            if (activity.HasAttribute("ID"))
                id = activity.GetAttribute("ID");
            if (activity.HasAttribute("Version"))
                version = activity.GetAttribute("Version");
            if (activity.HasAttribute("Type"))
                activityType = (ActivityType)Enum.Parse(typeof(ActivityType), activity.GetAttribute("Type"));
            if (activity.HasAttribute("Category"))
                designation = (ActivityDesignation)Enum.Parse(typeof(ActivityDesignation), activity.GetAttribute("Category"));
            XmlElement p = activity["Properties"];
            if (p != null)
            {
                name = Text(p, "Name");
                description = Text(p, "Description");
                heading = Text(p, "Heading");
                author = Text(p, "Author");
                uint.TryParse(Text(p, "TestNumber"), out testNumber);
                int.TryParse(Text(p, "GradeLevel"), out gradeLevel);
                DateTime.TryParse(Text(p, "CreationDate"), out creationDate);
                ReadList(p, "Keywords", keywords);
                ReadList(p, "LinkedActivities", linkedActivities);
                ReadList(p, "Prerequisites", prerequisites);
            }
            XmlElement questions = activity["Questions"];
            if (questions != null)
            {
                foreach (XmlNode q in questions.SelectNodes("Question"))
                {
                    SlideSet s = new SlideSet(this);
                    s.Deserialize(q);
                    slideSets.Add(s);
                }
            }
            dirty = false;
        }

        private static string Text(XmlElement parent, string name)
        {
            XmlElement e = parent[name];
            return e != null ? e.InnerText : string.Empty;
        }

        private static void ReadList(XmlElement parent, string listName, List<string> items)
        {
            XmlElement list = parent[listName];
            if (list != null)
                foreach (XmlNode n in list.ChildNodes)
                    if (n is XmlElement)
                        items.Add(n.InnerText);
        }
    }
}

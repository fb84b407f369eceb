/*
 * Loads a layout template (a Slide plus its question-type and category lists) from XML and writes
 * it back. GetTemplate wraps Load, which parses through Deserialize and loads thumbnails from a
 * sibling "Thumbnails" folder. When the file name differs from the thumbnail guid, Load rewrites
 * the template as a guid-named ".lyt" file through Save and deletes the old file. Save opens an
 * indented UTF-8 writer on FilePath and passes it to Serialize. Dispose releases the slide
 * thumbnail once.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Windows.Forms;

using Lorvator.Utility;

namespace Interact.Design.Templates
{
	/// <summary>
	/// Extends a slide to be used as a layout, loaded from and saved to xml.
	/// </summary>
	public class Template : IDisposable
	{
		private string layoutID = string.Empty;
		private string m_path = string.Empty;
		private string m_name = string.Empty;
        
		private QuestionTypeCollection m_lQuestionTypes = new QuestionTypeCollection();
		private LayoutCategoryCollection m_lCategories = new LayoutCategoryCollection();
		private Slide m_slide;
		private bool m_disposed = false;

		/// <summary>
		/// Returns null instead of a partly loaded instance when Load fails, disposing the failed
		/// instance first so the thumbnail of the slide Load created is released.
		/// </summary>
		public static Template GetTemplate(string sPath)
		{
			Template t = new Template();
			if(!t.Load(sPath))
			{
				t.Dispose();
				t = null;
			}
			return t;
		}

		/// <summary>
		/// Each call creates a new slide and sets the path before parsing. Exceptions are traced
		/// and shown in a message box rather than thrown, but a false result from Deserialize
		/// returns quietly.
		/// </summary>
		public bool Load(string sPath)
		{
			m_slide = new Slide();
			m_path = sPath;

			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, the document cannot fetch external DTDs or entities while loading.
			xmlDoc.XmlResolver = null;

			bool bRetVal = false;
			try
			{
				xmlDoc.Load(sPath);
				if(!Deserialize(xmlDoc))
					return false;
				string sThumbs = Path.Combine(Path.GetDirectoryName(sPath), "Thumbnails");
				m_slide.LoadThumbnail(sThumbs);
				// Success is recorded before the rename step, so an exception from Save or the
				// delete still shows the error box but leaves Load returning true.
				bRetVal = true;

				// The comparison ignores case. For example, "Intro.lyt" whose thumbnail guid is G
				// gets ID G and name "Intro", is written to "G.lyt" in the same folder, and
				// "Intro.lyt" is deleted. A file already named after its guid is left as it is.
				if(string.Compare(Path.GetFileNameWithoutExtension(sPath), m_slide.Thumbnail.Guid.ToString(), true)!= 0)
				{
                    // if found any guid-named lty file, 
                    // lets upgrade that, and import into a layout.
					ID = m_slide.Thumbnail.Guid.ToString();
					m_path = Path.Combine(Path.GetDirectoryName(sPath), m_slide.Thumbnail.Guid.ToString()+".lyt");
					m_name = Path.GetFileNameWithoutExtension(sPath);
					// Save runs before the delete, so if writing throws, the old file is kept.
					Save();
					Lorvator.IO.IO.DeleteFile(sPath);
				}
			}
			catch(Exception x)
			{
				System.Diagnostics.Trace.WriteLine(x.ToString());
				System.Windows.Forms.MessageBox.Show(x.ToString(), "Error loading template");
			}
			xmlDoc = null;
			return bRetVal;
		}

		#region Dispose Members..
		public void Dispose()
		{
			Dispose(true);
			// Take yourself off the Finalization queue 
			// to prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			// Check to see if Dispose has already been called.
			if(!this.m_disposed)
			{
				// If disposing equals true, dispose all managed 
				// and unmanaged resources.
				if(disposing)
				{
					// Dispose managed resources.
                    m_slide.DisposeThumbnail();
				}
				m_disposed = true;
			}
		}

		// Use C# destructor syntax for finalization code.
		~Template()      
		{
			// Simply call Dispose(false).
			Dispose (false);
		}
		#endregion Dispose Members..

		#region Properties.
		public Slide Slide
		{
			get 
			{
				return this.m_slide;
			}
			set
			{
				this.m_slide = value;
			}
		}
        public string FilePath
        {
            get
            {
                return this.m_path;
            }
            set
            {
                this.m_path = value;
            }
        }

		public string Name
		{
			get
			{
				return this.m_name;
			}
			set
			{
				this.m_name = value;
			}
		}
        
		public override string ToString()
		{
			return Name;
		}

		public string ID
		{
			get
			{
				return this.layoutID;
			}
			set
			{
				this.layoutID = value;
			}
		}

		public QuestionTypeCollection QuestionTypes
		{
			get
			{
				return this.m_lQuestionTypes;
			}
			set
			{
				this.m_lQuestionTypes = value;
			}
		}
        
		public LayoutCategoryCollection Categories
		{
			get
			{
				return this.m_lCategories;
			}
			set
			{
				this.m_lCategories = value;
			}
		}
		#endregion

		public void Save()
		{
			XmlTextWriter s = new XmlTextWriter(this.FilePath, Encoding.UTF8);
			s.Formatting = System.Xml.Formatting.Indented;
			Serialize(s);
			s.Flush();
			s.Close();
		}
        
		/// <summary>
		/// Question types are written as enum names, which Deserialize reads back with a
		/// case-insensitive Enum.Parse. Every list entry is cast to QZQuestionType. The root is a
		/// bare Template element, and the result is always 0.
		/// </summary>
		public int Serialize(XmlTextWriter w)
		{
			w.WriteStartElement("Template");

			w.WriteAttributeString("ID", layoutID);
			w.WriteAttributeString("Name", m_name);

			w.WriteStartElement("QuestionTypes");
			for(int index = 0; index < m_lQuestionTypes.Count; ++index)
			{
				QZQuestionType qt = (QZQuestionType)m_lQuestionTypes[index];
				w.WriteElementString("Type", qt.Value.ToString());
			}
			w.WriteEndElement();

			w.WriteStartElement("Categories");
			for(int index = 0; index < m_lCategories.Count; ++index)
			{
				string category = m_lCategories[index];
				w.WriteElementString("Category", category);
			}
			w.WriteEndElement();

			m_slide.SerializeScreenObjects(w);

			w.WriteEndElement();

			return 0;
		}

        
		/// <summary>
		/// Accepts either a root Template element or one nested under InteractLiveEditor. Parsed
		/// entries are added to whatever the lists already hold. Any exception is traced and gives
		/// false.
		/// </summary>
		public bool Deserialize(XmlDocument x)
		{
			if(m_slide == null)
				m_slide = new Slide();

			try
			{
				XmlElement xe = null;
				XmlElement xetempl = x["InteractLiveEditor"];
				if(xetempl != null)
					xe = xetempl["Template"];
				else
					xe = x["Template"];
				
				if(xe == null)
                    return false;

				XmlAttribute xa = xe.Attributes["ID"];
				if(xa != null)
					layoutID = xa.Value;

				xa = xe.Attributes["Name"];
				if(xa != null)
					m_name = xa.Value;

				XmlElement xeTemp = xe["QuestionTypes"];
				if(xeTemp != null)
				{
					string sQType;
					QZQuestionType qt;
					foreach(XmlElement qtElem in xeTemp.ChildNodes)
					{
						sQType = qtElem.InnerText;
						if(sQType.Length > 0)
						{
							qt = new QZQuestionType();
							// An unrecognised name throws here and fails the whole deserialize,
							// while empty entries are skipped.
							qt.Value = (QuestionType)Enum.Parse(typeof(QuestionType),sQType, true);
							m_lQuestionTypes.Add(qt);
						}
					}
				}

				xeTemp = xe["Categories"];
				if(xeTemp != null)
				{
					string sCategory;
					foreach(XmlElement qtElem in xeTemp.ChildNodes)
					{
						sCategory = qtElem.InnerText;
						if(sCategory.Length > 0)
						{
							m_lCategories.Add(sCategory);
						}
					}
				}
				XmlElement xeSlide = xe["Slide"];
				if(xeSlide !=null)
				{
					m_slide.Deserialize(xeSlide);
				}
				else // to cater the previous .tmpl templates
				{
					// Older templates have no Slide element, so their guid comes from the ID
					// attribute. A missing or malformed ID makes the Guid constructor throw, which
					// returns false.
					m_slide.Thumbnail.Guid = new Guid(this.ID);
					m_slide.DeserializeForTemplate(xe);
				}
			}
			catch(Exception x1)
			{
				System.Diagnostics.Trace.WriteLine(x1.ToString());
				return false;
			}
			return true;
		}

	}
}

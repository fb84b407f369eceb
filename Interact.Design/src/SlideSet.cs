/*
 * Models one question of an InteractDocument as an ordered set of slides plus its scoring data:
 * points, time limit, difficulty, style, plain answers or an XML advanced answer, standards and
 * categories. Serialize writes it as a Question XML element, and Deserialize reads one back, then
 * recomputes slide types from the question type and converts older sequence types. The question
 * type sets each slide's role: the first slide is the question and the rest are answers, or every
 * slide is an information slide. Text helpers read the first slide's text objects to build
 * question and answer strings, while the remaining methods pass each call on to every slide for
 * thumbnails, media, links and answer marks.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Xml;
using Interact.Design.ScreenObjects;
using System.IO;
using Interact.Design.ScreenObjects.Links;

namespace Interact.Design
{
	/// <summary>
	/// Enumerating a SlideSet yields its slides in order, and Clone returns a deep copy built by
	/// the copy constructor.
	/// </summary>
	public class SlideSet : IEnumerable, ICloneable
	{
		/// <summary>
		/// The owning document; the copy constructor shares this reference rather than copying it.
		/// </summary>
		private InteractDocument activity;
		/// <summary>
		/// Taken from the static counter at construction and overwritten by the ID attribute on
		/// Deserialize.
		/// </summary>
		private uint id;
		private uint points;
		private uint timeLimit = 20;//20 seconds default
		private Difficulty difficulty;
		private Guid m_style = Guid.Empty;
		private QuestionType questionType;
		private List<Answer> answers;
		private string advancedAnswer = string.Empty;
		private SlideCollection slides;
        private StandardCollection m_standards;
		private Interact.Design.Categories.CategoryCollection m_categories;
        private AnswerMarkOption m_answerMarkOption = AnswerMarkOption.MarkChar;
        /// <summary>
        /// Zero means no product code has been set; Deserialize derives one from the ID only while
        /// this is still zero.
        /// </summary>
        private uint m_productCode = 0;
		
		/// <summary>
		/// Text extracted from content files (e.g. activities, videos, web links and documents)						   
		/// </summary>
		private string questionTextInfo = string.Empty;
		/// <summary>
		/// Stays true for constructed and cloned sets; only Deserialize sets it to false.
		/// </summary>
		private bool m_bNewlyCreated = true;

		public SlideSet(InteractDocument doc)
		{
			activity = doc;
			// Each construction takes the next value of the static counter shared by all
			// instances, so IDs differ between sets created in one process.
			id = GetNextID();
			answers = new List<Answer>();
			slides = new SlideCollection(this);
			m_standards = new StandardCollection();
			m_categories = new Interact.Design.Categories.CategoryCollection();
			expanded = false;
		}

		public SlideSet()
			: this((InteractDocument)null)
		{
		}

		/// <summary>
		/// Builds a deep copy that gets a fresh ID but keeps the same owning document.
		/// </summary>
		public SlideSet(SlideSet objectToClone)
		{
			this.id = GetNextID();
			this.activity = objectToClone.Activity;
			this.answers = new List<Answer>();
			this.slides = new SlideCollection(this);
			this.m_standards = new StandardCollection();
			this.m_categories = new Interact.Design.Categories.CategoryCollection();
			expanded = false;		// new Question starts out collapsed

			Slide tmpSlide;

			// Points and Difficulty go through their setters and raise the property events, though
			// nothing can be subscribed to a set that is still being built.
			this.ProductCode = objectToClone.ProductCode;
			this.TimeLimit = objectToClone.TimeLimit;
			this.AnswerMarkOption = objectToClone.AnswerMarkOption;
			this.Difficulty = objectToClone.Difficulty;
			this.Style = objectToClone.Style;
			this.Points = objectToClone.Points;
			// The QuestionType setter runs before any slide is added, so its slide-type and
			// template updates have nothing to act on here.
			this.QuestionType = objectToClone.QuestionType;
			// Standards, categories and answers are cloned so that edits to the copy do not reach
			// the source's collections.
			this.Standards = (StandardCollection)objectToClone.Standards.Clone();
			this.Categories = (Interact.Design.Categories.CategoryCollection)objectToClone.Categories.Clone();

			foreach (Answer a in objectToClone.Answers)
			{
				Answers.Add(a.Clone() as Answer);
			}

			if (objectToClone.advancedAnswer != null)
			{
				advancedAnswer = (string)objectToClone.advancedAnswer.Clone();
			}			

			if (objectToClone.questionTextInfo != null)
			{
				questionTextInfo = (string)objectToClone.questionTextInfo.Clone();
			}
			
			// AddSlide points each cloned slide back at this set rather than the source.
			foreach (Slide refSlide in objectToClone.Slides)
			{
				tmpSlide = (Slide)refSlide.Clone();
				this.AddSlide(tmpSlide);
			}

			// The active slide is matched by position, so the copy's active slide is the clone
			// standing at the same index; if the source has none, the copy has none either.
			int iActiveSlideIndex = objectToClone.slides.IndexOf(objectToClone.activeSlide);
			if (iActiveSlideIndex >= 0)
			{
				this.activeSlide = this.slides[iActiveSlideIndex];
			}
		}

		public object Clone()
		{
			return new SlideSet(this);
		}

		public InteractDocument Activity
		{
			get { return activity; }
			set { activity = value; }
		}
		 
		[System.ComponentModel.Browsable(false)]
		public uint ID
		{
			get { return id; }
			set { id = value; }
		}

		public uint ProductCode
		{
			get { return m_productCode; }
			set { m_productCode = value; }
		}

        public uint TimeLimit
        {
            get { return this.timeLimit; }
            set { this.timeLimit = value; }
        }

		public uint Points
		{
			get { return points; }
			// Only Points and Difficulty raise PropertyChanging before the write and
			// PropertyChanged after it.
			set { OnPropertyChanging();  points = value; OnPropertyChanged(); }
		}

		public Difficulty Difficulty
		{
			get { return difficulty; }
			set { OnPropertyChanging(); difficulty = value; OnPropertyChanged(); }
		}

		public Guid Style
		{
			get { return m_style; }
			set { m_style = value; }
		}
        
		
		public AnswerMarkOption AnswerMarkOption
		{
			get { return m_answerMarkOption; }
			set { m_answerMarkOption = value; }
		}

	    [System.ComponentModel.Browsable(false)]
		public QuestionType QuestionType
		{
			get { return questionType; }
			set
			{
				// Assigning the current type returns early, so slides and text templates are only
				// touched on a real change.
				if (questionType == value)
					return;
				
				questionType = value;
				
				UpdateSlideTypes();			

				// Keeps text templates in step with the type: answer-choice text becomes info
				// bullets for an Information question, and info bullets turn back into answer
				// choices for any other type.
				foreach (Slide slide in this)
				{
					foreach (ScreenObject obj in slide.ScreenObjects)
					{
						if (obj is ScreenObjectText)
						{
							ScreenObjectText objText = obj as ScreenObjectText;
							if (objText.TemplateType == TextSubType.AnswerChoices && questionType == QuestionType.Information)
							{
								objText.TemplateType = TextSubType.InfoBullets;
							}
							else if (objText.TemplateType == TextSubType.InfoBullets && questionType != QuestionType.Information)
							{
								objText.TemplateType = TextSubType.AnswerChoices;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets each slide's role from the question type. For an Information question every slide
		/// becomes Information; otherwise the slide that is the same object as Slides[0] becomes
		/// the Question and each other slide an Answer. With no slides the loop body never runs, so
		/// Slides[0] is never read.
		/// </summary>
		public void UpdateSlideTypes()
		{
			foreach (Slide slide in this)
			{
				if (questionType == QuestionType.Information)
				{
					slide.SlideType = SlideType.Information;
				}
				else if(Slides[0] != slide)
				{
					slide.SlideType = SlideType.Answer;
				}
				else
				{
					slide.SlideType = SlideType.Question;
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public List<Answer> Answers
		{
			get { return answers; }
			// Plain answers and the advanced answer exclude each other: setting this list clears
			// the advanced answer, and setting AdvancedAnswer replaces this list with an empty
			// one.
			set { answers = value; advancedAnswer = string.Empty; }
		}

		[System.ComponentModel.Browsable(false)]
		public string AdvancedAnswer
		{
			get { return advancedAnswer; }
			set { advancedAnswer = value; answers = new List<Answer>(); }
		}
        
		[System.ComponentModel.Browsable(false)]
		public bool HasAnswer
		{
            // The && terms bind before ||, so this is true when the first answer's default value
            // is non-empty and not "None", or when any advanced answer text exists; for example an
            // answer list whose first value is "None" with an empty advanced answer gives false.
            get { return Answers.Count > 0 && Answers[0].Default.Value.Length > 0 && Answers[0].Default.Value != "None" || advancedAnswer.Length > 0; }
		}

		[System.ComponentModel.Browsable(false)]
		public SlideCollection Slides
		{
			get { return slides; }
		}
		/// <summary>
		/// Reassigns the parent of each slide already in the collection to this set.
		/// </summary>
		public void SetSlideParents()
		{
			foreach (Slide s in slides)
			{
				s.SlideSet = this;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public StandardCollection Standards
		{
			get { return m_standards; }
			set { m_standards = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public Interact.Design.Categories.CategoryCollection Categories
		{
			get { return m_categories; }
			set { m_categories = value; }
		}

		#region ActiveSlide Changing event

		// Declare the event. 
		public event EventHandler activeSlideChanging;

		/// <summary>
		/// Raised before the field changes, so handlers still read the old slide through
		/// ActiveSlide.
		/// </summary>
		protected void OnActiveSlideChanging()
		{
			if (activeSlideChanging != null)
				activeSlideChanging(this, EventArgs.Empty);
		}
		#endregion

		#region ActiveSlide Changed event

		// Declare the event. 
		public event EventHandler activeSlideChanged;

		/// <summary>
		/// Raised after the field changes, so handlers read the new slide.
		/// </summary>
		protected void OnActiveSlideChanged()
		{
			if (activeSlideChanged != null)
				activeSlideChanged(this, EventArgs.Empty);
		}
		#endregion


		/// <summary>
		/// The active slide of this slideset.
		/// </summary>
		public Slide ActiveSlide
		{
			get { return this.activeSlide; }
			set
			{
				// Assigning the slide that is already active raises neither event.
				if (this.activeSlide != value)
				{
					this.OnActiveSlideChanging();

					this.activeSlide = value;

					this.OnActiveSlideChanged();
				}
			}
		}

		private Slide activeSlide;

		/// <summary>
		/// Used by the activity editor to denote if this slideset's slides of collapsed or expanded.
		/// </summary>
		public bool IsExpanded
		{
			get { return this.expanded; }
		}

		/// <summary>
		/// Collapses this slideset.
		/// </summary>
		public void Collapse()
		{
			this.expanded = false;
		}

		/// <summary>
		/// Expands this slideset.
		/// </summary>
		public void Expand()
		{
			this.expanded = true;
		}

		/// <summary>
		/// Toggles expanded/collapsed state.
		/// </summary>
		public void Toggle()
		{
			this.expanded = !this.expanded;
		}

		private bool expanded;

		/// <summary>
		/// I am doing this to minize amount of unecessary properties stored in the interact file
		/// especially on default data. However some properties are not  intialized until after 
		/// the slideset is loaded (deserialized). So to tell the default loader not to load 
		/// (which will write to the RTF and declare the property as non-default), then 
		/// I can use this flag to determine if an object has been delcared.
		/// </summary>
		public bool NewlyCreated
		{
			get
			{
				return m_bNewlyCreated;
			}
			set
			{
				m_bNewlyCreated = value;
			}
		}

		public string QuestionTextInfo
		{
			get { return questionTextInfo; }
			set { questionTextInfo = value; }
		}

		/// <summary>
		/// Public and static, so code outside the class can read or reset it, and the values it
		/// hands out no longer come from one sequence.
		/// </summary>
		public static uint nextId = 0;
		private static uint GetNextID()
		{
			// Post-increment: the first set created gets 0 and the counter moves on to 1.
			return nextId++;
		}

		#region INotifyPropChanged - Typical partial implementation follows

		// Declare the event. 
		public event EventHandler PropertyChanging;

		protected void OnPropertyChanging()
		{
			if (PropertyChanging != null)
				PropertyChanging(this, EventArgs.Empty);
		}

		public event EventHandler PropertyChanged;

		protected void OnPropertyChanged()
		{
			if (PropertyChanged != null)
				PropertyChanged(this, EventArgs.Empty);
		}


		#endregion
		#region I/O

		/// <summary>
		/// Writes a Question element: scalar values as attributes, then an optional Style, the
		/// answers, the question text info, the slides, the standards and the categories. It always
		/// returns 0.
		/// </summary>
		public int Serialize(XmlWriter w)
		{
			w.WriteStartElement("Question");

			w.WriteAttributeString("ID", id.ToString());

			w.WriteAttributeString("ProductCode", m_productCode.ToString());

			w.WriteAttributeString("Type", questionType.ToString());
			
			w.WriteAttributeString("Points", points.ToString());
			w.WriteAttributeString("TimeLimit", timeLimit.ToString());
			w.WriteAttributeString("Difficulty", difficulty.ToString());

            w.WriteAttributeString("AnswerMarkOption", AnswerMarkOption.ToString());

			// An empty style GUID is left out, and Deserialize then keeps its default.
			if (m_style != Guid.Empty)
			{
				w.WriteElementString("Style", m_style.ToString());
			}

			// Information questions never write answers; other types write either the plain answer
			// list or the advanced answer, never both.
			if (questionType != QuestionType.Information)
			{
				if (advancedAnswer.Length == 0)
				{
					w.WriteStartElement("Answers");
					foreach (Answer a in answers)
					{
						w.WriteStartElement("Answer");
						w.WriteStartElement("Default");
                        w.WriteElementString("Value", a.Default.Value);
                        // Units elements are written only when non-empty, matching Deserialize,
                        // which leaves units at their default when the element is absent.
                        if (a.Default.Units.Length > 0)
						{
                            w.WriteElementString("Units", a.Default.Units);
						}
						w.WriteEndElement();
						
						foreach (AnswerValue alt in a.Alternates)
						{
							w.WriteStartElement("Alternate");
							w.WriteElementString("Value", alt.Value);
							if (alt.Units.Length > 0)
							{
								w.WriteElementString("Units", alt.Units);
							}
							w.WriteEndElement();
						}

						w.WriteEndElement();
					}
					w.WriteEndElement();
				}
				else
				{
                    // The stored advanced-answer XML is parsed and copied into the writer as a
                    // node. If it fails to parse, the error is traced and no answer element is
                    // written, while the rest of the question is still saved.
                    try
                    {
                        XmlDocument ansDoc = new XmlDocument();
                        // With no resolver, loading does not fetch external entities or DTDs.
                        ansDoc.XmlResolver = null;
                        ansDoc.LoadXml(advancedAnswer);

                        using (MemoryStream ms = new MemoryStream())
                        {
                            ansDoc.Save(ms);
                            ms.Position = 0;
                            using (XmlReader r = XmlReader.Create(ms))
                            {
                                w.WriteNode(r, false);
                                r.Close();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.ToString());
                    }
				}
			}

			// Same parse-and-copy as the advanced answer; malformed text info is traced and left
			// out.
			if (!string.IsNullOrEmpty(this.questionTextInfo))
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				try
				{
					doc.LoadXml(this.questionTextInfo);
					using(MemoryStream ms = new MemoryStream())
					{
						doc.Save(ms);
						ms.Position = 0;
						using(XmlReader r = XmlReader.Create(ms))
						{
							w.WriteNode(r, false);
							r.Close();
						}
					}
				}
				catch(Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(ex.ToString());
				}
			}

			w.WriteStartElement("Slides");
			foreach (Slide s in slides)
			{
				s.Serialize(w);
			}
			w.WriteEndElement();
			
			m_standards.Serialize(w);
            m_categories.Serialize(w);
            
			w.WriteEndElement();
			return 0;
		}

		/// <summary>
		/// Fills this set from a Question element. Missing attributes leave current values in
		/// place, and malformed numbers or enum names throw from Convert or Enum.Parse. The order
		/// of the steps matters, as the notes below explain.
		/// </summary>
		public void Deserialize(XmlNode QuestionNode)
		{
			m_bNewlyCreated = false;
			XmlNode value = QuestionNode.Attributes["ID"];
            if (value != null)
            {
                this.ID = System.Convert.ToUInt32(value.InnerText);
            }
			
			// The product code is taken from the top ten bits of the 32-bit ID; for example, an ID
			// of 4194305 (1 << 22 plus 1) gives 1. It is kept only when it falls between 1 and 605
			// and no code was set yet.
			uint productCode = (uint)(this.ID >> 22);
			if(productCode > 0 
				&& productCode <= 605 
				&& m_productCode == 0)
			{
				this.m_productCode = productCode;
			}

			// An explicit ProductCode attribute always wins over the value derived from the ID.
			XmlNode prodCode = QuestionNode.Attributes["ProductCode"];
			if (prodCode != null)
			{
				this.m_productCode = System.Convert.ToUInt32(prodCode.Value);
			}

            value = QuestionNode.Attributes["Type"];
            if (value != null)
            {
                // This goes through the setter while the slide list is still empty, so slide roles
                // must be recomputed after the slides load.
                this.QuestionType = (QuestionType)Enum.Parse(typeof(QuestionType), value.InnerText);
            }

            value = QuestionNode.Attributes["Points"];
            if (value != null)
            {                
					Points = System.Convert.ToUInt32(value.InnerText);
            }

			value = QuestionNode.Attributes["TimeLimit"];
			if (value != null)
			{
				TimeLimit = System.Convert.ToUInt32(value.InnerText);
			}

			value = QuestionNode.Attributes["Difficulty"];
			if (value != null)
			{
				this.Difficulty = (Difficulty)Enum.Parse(typeof(Difficulty), value.InnerText);
			}

			value = QuestionNode.Attributes["AnswerMarkOption"];
			if (value != null)
			{
				AnswerMarkOption = (AnswerMarkOption)Enum.Parse(typeof(AnswerMarkOption), value.InnerText);
			}

			XmlElement styleNode = QuestionNode["Style"];
            if (styleNode != null)
            {
				try
				{
					// A malformed GUID is traced and the style stays as it was.
					m_style = new Guid(styleNode.InnerText);
				}
				catch(Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(ex.ToString());
				}
            }
	
			XmlNode answersNode = QuestionNode["Answers"];
			if (answersNode != null)
			{
				// Walks from the first Answer child through every following sibling, taking each
				// one as an answer whatever its name; each is appended to the existing list.
				for (XmlNode answerNode = answersNode["Answer"]; answerNode != null;
					 answerNode = answerNode.NextSibling)
				{
					Answer a = new Answer();
					XmlElement d = answerNode["Default"];
					if (d != null)
					{
						XmlElement t = d["Value"];
						if (t != null) a.Default.Value = t.InnerText;

						XmlElement u = d["Units"];
						if (u != null) a.Default.Units = u.InnerText;
					}
					
					XmlNodeList alts = answerNode.SelectNodes("./Alternate");
					foreach (XmlElement e in alts)
					{
						AnswerValue altValue = new AnswerValue();
						XmlElement t = e["Value"];
						if (t != null) altValue.Value = t.InnerText; 

						XmlElement u = e["Units"];
						if (u != null) altValue.Units = u.InnerText;
						
						a.Alternates.Add(altValue);
					}

					Answers.Add(a);
				}
			}

			XmlNode adv = QuestionNode["AdvancedAnswer"];
			if (adv != null)
			{
				// The whole AdvancedAnswer element, tags included, is kept as text, which is the
				// form Serialize parses and writes back out.
				advancedAnswer = adv.OuterXml;
			}

			XmlNode questionTextInfoNode = QuestionNode["QuestionTextInfo"];
			if (questionTextInfoNode != null)
			{
				// Kept as outer XML for the same reason as the advanced answer.
				this.questionTextInfo = questionTextInfoNode.OuterXml;
			}
			
			XmlNode slidesNode = QuestionNode.SelectSingleNode("./Slides");
			if (slidesNode != null)
			{
				XmlNodeList slideNodes = slidesNode.SelectNodes("./Slide");
				foreach (XmlNode e in slideNodes)
				{
					if(e != null)
					{
						// AddSlide sets each slide's parent before it joins the collection.
						Slide slide = new Slide();
						slide.Deserialize(e);
						this.AddSlide(slide);
					}
				}
			}

			//WARN Very important!
			//slideType is NOT serialized. update slide type from serialized
			//question type.
			UpdateSlideTypes();

            XmlElement standards = QuestionNode["Standards"];
			if (standards != null)
			{
                m_standards.Deserialize(standards);
			}

			//Categories are a property of this question set
			XmlElement categories = QuestionNode["Categories"];
			if (categories != null)
			{
				m_categories.Deserialize(categories);
			}

			// This must run after the answers and points are read, because the conversion below
			// uses both.
			UpdateOldSequence();
		}

		/// <summary>
		/// Converts the four Sequence types to their SimpleSequence counterparts and returns early
		/// for any other type. It writes the field directly, so the QuestionType setter's slide and
		/// template updates do not run. The first plain answer's default value and the question's
		/// points become a single TextEdit advanced answer, which replaces any loaded advanced
		/// answer, and the plain list is then emptied.
		/// </summary>
		private void UpdateOldSequence()
		{
			switch (questionType)
			{
				case QuestionType.Sequence2:
					questionType = QuestionType.SimpleSequence2;
					break;
				case QuestionType.Sequence3:
					questionType = QuestionType.SimpleSequence3;
					break;
				case QuestionType.Sequence4:
					questionType = QuestionType.SimpleSequence4;
					break;
				case QuestionType.Sequence5:
					questionType = QuestionType.SimpleSequence5;
					break;
				default:
					return;
			}

			Lorvator.Data.Answers.AdvancedAnswer advanced = new Lorvator.Data.Answers.AdvancedAnswer();
			advanced.AnswerType = Lorvator.Data.Answers.AnswerType.TextEdit;
			Lorvator.Data.Answers.Answer a = new Lorvator.Data.Answers.Answer(Lorvator.Data.Answers.AnswerType.TextEdit);
			if (answers.Count > 0)
			{
				a.Text = answers[0].Default.Value;
			}
			// A points value above int.MaxValue does not fit here; with the default unchecked
			// context it wraps to a negative int.
			a.Points = (int)points;
			advanced.Answers.Add(a);

			advancedAnswer = advanced.GetData();

			answers.Clear();
		}

		#endregion



        public void SaveThumbnails(string thumbLocation)
        {
			foreach (Slide s in Slides)
			{
				s.SaveThumbnail(thumbLocation);
			}
        }

        /// <summary>
        /// Sets both the thumbnail and background-capture flags of every slide to the same value.
        /// </summary>
        public void SetThumbnailsNeedSaving(bool save)
        {
			foreach (Slide s in Slides)
            {
                s.ThumbnailChanged = save;
                s.BackgroundCaptureChanged = save;
            }
        }


        public void LoadThumbnails(string thumbLocation)
        {
			foreach (Slide s in Slides)
			{
				s.LoadThumbnail(thumbLocation);
			}
        }

		public void DisposeThumbnails()
		{
			foreach (Slide s in Slides)
			{
				s.DisposeThumbnail();
			}
		}


		#region public IEnumerator GetEnumerator()

		public IEnumerator GetEnumerator()
		{
			return slides.GetEnumerator();
		}

		#endregion
		/// <summary>
		/// Marks correct answers on Answer slides only, and does nothing when the mark option is
		/// DoNothing. A type counted as both multiple choice and multiple mark gets both calls.
		/// </summary>
		public void UpdateAnswerBullets()
		{
            if (AnswerMarkOption == AnswerMarkOption.DoNothing)
            {
                return;
            }

			foreach (Slide s in Slides)
			{
				if (s.SlideType == SlideType.Answer)
				{
                    if (QuestionTypeCollection.IsMultipleChoice(QuestionType))
					{
						s.MarkAnswer();
					}
					// This reads the type through the slide's parent, which AddSlide has set to
					// this set.
					if (QuestionTypeCollection.IsMultipleMark(s.SlideSet.QuestionType))
					{
						s.MarkAnswers();
					}
				}
			}
		}

        public void ClearAnswerMarks()
        {
            ClearAnswerMarks(false);
        }

        /// <summary>
        /// With force true, marks are cleared on every Answer slide whatever the question type;
        /// without it, only multiple-choice and multiple-mark questions are cleared. Other slide
        /// types are never touched.
        /// </summary>
        public void ClearAnswerMarks(bool force)
        {
            foreach (Slide s in Slides)
            {
                if (s.SlideType == SlideType.Answer)
                {
                    if (force || QuestionTypeCollection.IsMultipleChoice(this.QuestionType) || QuestionTypeCollection.IsMultipleMark(this.QuestionType))
                    {
                        s.ClearAnswerMarks();
                    }
                }
            }
        }

		/// <summary>
		/// Builds the question text from the first slide and returns null when there are no slides
		/// or the question is Information. It starts from the Heading text, which is skipped for
		/// TrueOrFalse and YesNo, then appends text objects in GetOrderedTextTBLR order.
		/// Free-floating and answer-choice text is skipped, and so is the fixed prompt "true or
		/// false" or "yes or no" for those types.
		/// </summary>
		public string GetQuestionText()
		{
			string q = null;
			if (slides.Count > 0 && questionType != QuestionType.Information)
			{
				Slide s = slides[0];
				ScreenObjectText o = null;
				if (QuestionType != QuestionType.TrueOrFalse && QuestionType != QuestionType.YesNo)
				{
					o = s.FirstTextSubTypeObject(TextSubType.Heading);
				}
                List<ScreenObjectText> objs = s.GetOrderedTextTBLR();
				if (o != null)
				{
					q = o.GetManualNonBulletPlainText();
				}
				foreach (ScreenObjectText p in objs)
				{
					string t = p.GetManualNonBulletPlainText();
					if (t.Length > 0 && p.TemplateType != TextSubType.FreeFloating && p.TemplateType != TextSubType.AnswerChoices)
					{
						if (questionType != QuestionType.TrueOrFalse || t.ToLower() != "true or false")
						{
							if (questionType != QuestionType.YesNo || t.ToLower() != "yes or no")
							{
								// For TextEdit, text is taken only when a Heading exists but its
								// text is empty, and then only the first piece; with no Heading
								// the result stays null.
								if (questionType != QuestionType.TextEdit || (q != null && q.Length <= 0))
								{
									if (q == null || q.Length == 0)
									{
										q = t;
									}
									else
									{
										// Pieces are joined with a period when the text so far
										// lacks one; for example "Pick one" and "Which colour"
										// give "Pick one. Which colour", and a piece that contains
										// a newline is joined with a newline instead of a space.
										if (q[q.Length - 1] != '.')
                                            {
											q += '.';
                                            }
										if (t.Contains(Environment.NewLine))
										{
											q += Environment.NewLine + t;
										}
										else
										{
											q += ' ' + t;
										}
									}
                                    // Collecting stops after the first piece whose RTF contains a
                                    // question mark.
                                    if (p.RTF.Contains("?"))
									{
										break;
									}
								}
							}
						}
					}
				}
			}
			return q;
		}
        /// <summary>
        /// Returns an empty list for types that are neither multiple choice, multiple mark nor
        /// TextEdit. Choice types take the first slide's answer choices and fall back to the manual
        /// choices when there are none. TextEdit returns the first slide's answer text, added only
        /// when non-empty.
        /// </summary>
        public List<string> GetAnswerText()
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            if (!QuestionTypeCollection.IsMultipleChoice(this.QuestionType) && !QuestionTypeCollection.IsMultipleMark(this.QuestionType) && this.QuestionType != QuestionType.TextEdit)
            {
                return list;
            }
            if (this.QuestionType != QuestionType.TextEdit)
            {
                if (this.slides.Count > 0 && this.questionType != QuestionType.Information)
                {
                    Slide slide = this.slides[0];
                    System.Collections.Generic.List<string> answerChoices = slide.GetAnswerChoices();
                    if (answerChoices.Count == 0)
                    {
                        answerChoices = slide.GetManualAnswerChoices();
                    }
                    return answerChoices;
                }
                return list;
            }
            string textEditIncorrectAnswerText = this.GetTextEditIncorrectAnswerText();
            if (textEditIncorrectAnswerText.Length > 0)
            {
                list.Add(textEditIncorrectAnswerText);
            }
            return list;
        }
        private string GetTextEditIncorrectAnswerText()
        {
            string result = string.Empty;
            if (this.slides.Count > 0 && this.questionType != QuestionType.Information)
            {
                Slide slide = this.slides[0];
                result = this.GetTextEditAnswerText(slide);
            }
            return result;
        }
        /// <summary>
        /// Reads the answer text from the first Answer slide, and returns an empty string when
        /// there is none.
        /// </summary>
        public string GetTextEditCorrectAnswerText()
        {
            string result = string.Empty;
            Slide slide = null;
            foreach (Slide current in this.Slides)
            {
                if (current.SlideType == SlideType.Answer)
                {
                    slide = current;
                    break;
                }
            }
            if (slide != null)
            {
                result = this.GetTextEditAnswerText(slide);
            }
            return result;
        }
        /// <summary>
        /// Body1 is used only when the Heading has text; after that comes Body2, and then a scan in
        /// which the first qualifying text fills the heading slot and the next one is the result.
        /// For example, with no Heading or Body objects and the texts "2+2?" then "4", the result
        /// is "4".
        /// </summary>
        private string GetTextEditAnswerText(Slide slide)
        {
            string result = string.Empty;
            ScreenObjectText screenObjectText = null;
            screenObjectText = slide.FirstTextSubTypeObject(TextSubType.Heading);
            System.Collections.Generic.List<ScreenObjectText> orderedTextTBLR = slide.GetOrderedTextTBLR();
            string text = string.Empty;
            if (screenObjectText != null)
            {
                text = screenObjectText.GetManualNonBulletPlainText();
            }
            ScreenObjectText screenObjectText2 = slide.FirstTextSubTypeObject(TextSubType.Body1);
            ScreenObjectText screenObjectText3 = slide.FirstTextSubTypeObject(TextSubType.Body2);
            if (text.Length > 0 && screenObjectText2 != null)
            {
                result = screenObjectText2.GetManualNonBulletPlainText();
            }
            if (result.Length == 0 && screenObjectText3 != null)
            {
                result = screenObjectText3.GetManualNonBulletPlainText();
            }
            if (result.Length == 0)
            {
                foreach (ScreenObjectText current in orderedTextTBLR)
                {
                    string manualNonBulletPlainText = current.GetManualNonBulletPlainText();
                    if (manualNonBulletPlainText.Length != 0 && current.TemplateType != TextSubType.FreeFloating && current.TemplateType != TextSubType.AnswerChoices)
                    {
                        if (text.Length == 0)
                        {
                            text = manualNonBulletPlainText;
                        }
                        else if (result.Length == 0)
                        {
                            result = manualNonBulletPlainText;
                            break;
                        }
                    }
                }
            }
            return result;
        }
        //Third party products sometimes send in category names of all
        //lower case for standards that are all capitals in the standards
        //collection.  Search for them in a case-insensitive way.
        public bool HasStandardForStateAbbreviation(string stateAbreviation)
        {
            // Takes the first key that starts with the given prefix, ignoring case, so "tx"
            // matches a key beginning with "TX". FirstOrDefault returns null when nothing matches.
            var key =
                Standards.StandardsCollection.Keys.FirstOrDefault(
                    kvpt => kvpt.StartsWith(stateAbreviation, StringComparison.OrdinalIgnoreCase));
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }

            // Only the first matching key is checked: if its list is empty the result is false,
            // even when a later matching key has entries.
            var stdlist = Standards[key];
		    return (stdlist.Count > 0);
		}


		#region public void UnloadObjects()

		public void UnloadObjects()
		{
			foreach (Slide slide in slides)
			{
				slide.UnloadObjects();
			}
		}

		#endregion
        public void GetMediaItems(Dictionary<string, MediaEntry> fileNames, string activityID)
        {
            foreach (Slide s in this)
            {
                s.GetMediaItems(fileNames, activityID);
            }
        }

        public virtual void GetLinkedItems(Dictionary<string, ExternalDocumentLink> links)
        {
            foreach (Slide s in this)
            {
                s.GetLinkedItems(links);
            }
        }

        public void RemoveMediaFromMediaManager(string activityID)
        {
            foreach (Slide s in this)
            {
                s.RemoveMediaFromMediaManager(activityID);
            }
        }


        #region AddSlides, to check Media Manager

        /// <summary>
        /// The parent is set first so the slide already belongs to this set when the collection
        /// receives it.
        /// </summary>
        public void AddSlide(Slide newSlide)
        {
            newSlide.SlideSet = this;
            this.Slides.Add(newSlide);
        }

        public void AddSlide(Slide newSlide, int insertIndex)
        {
            newSlide.SlideSet = this;
            this.Slides.Add(newSlide, insertIndex);
        }

        #endregion
    }
}

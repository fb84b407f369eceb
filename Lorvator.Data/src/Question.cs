/*
 * Represents one quiz question: its answer key, scoring, slide and image data, demographic data
 * and free-form custom properties, with DataContract serialization plus a hand-written XML form.
 * FromXElement and ToXElement mirror each other: fixed attributes, known child elements, then
 * every other child element kept as a custom property so it survives a round trip. The question
 * image lives either as a live Image or as a base64 JPEG string. The conversion methods move it
 * between the two and dispose the live object; the Image and HighQualityImage setters and
 * DisposeImage clear a shared reference before disposing. Scoring goes to AdvancedAnswer when one
 * is set; otherwise the stored answer string is compared per question type, and that comparison
 * rewrites the stored answer in normalized form.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Linq;
using Lorvator.Data.Answers;
using Lorvator.Shared;
using System;

namespace Lorvator.Data
{
	// KnownType lists the extra types the DataContractSerializer will accept when they appear in
	// this object graph.
	[DataContract]
	[KnownType(typeof(PresentationSettings))]
	[KnownType(typeof(AdvancedSettings))]
	[KnownType(typeof(ChartSettings))]
	[KnownType(typeof(GameSettings))]
	[KnownType(typeof(HardwareSettings))]
	[KnownType(typeof(HostSettings[]))]
	[KnownType(typeof(HostSettings))]
	[KnownType(typeof(SessionSettings))]
	[KnownType(typeof(ParticipantList))]
	[KnownType(typeof(Group[]))]
	[KnownType(typeof(Group))]
	[KnownType(typeof(Participant[]))]
	[KnownType(typeof(Participant))]
	[KnownType(typeof(Answer[]))]
	[KnownType(typeof(Answer))]
	[KnownType(typeof(Question[]))]
	[KnownType(typeof(ParticipantListType))]
	[KnownType(typeof(PresentationType))]
	[KnownType(typeof(ResultsFileType))]
	[KnownType(typeof(TimerAction))]
	[KnownType(typeof(CollaborationObjectDataFormat))]
	[KnownType(typeof(BasePresentation[]))]
	[KnownType(typeof(BasePresentation))]
	[KnownType(typeof(PresentationEventArgs))]
	[KnownType(typeof(PresentationCommand))]
	[KnownType(typeof(int[]))]
	[KnownType(typeof(Dictionary<string, string>))]
	[KnownType(typeof(string[]))]
	[KnownType(typeof(Dictionary<string, Point>))]
	[KnownType(typeof(Point))]
	[KnownType(typeof(Image))]
	[KnownType(typeof(Bitmap))]
	[KnownType(typeof(QuestionType))]
	[KnownType(typeof(SessionType))]
	[KnownType(typeof(System.Random))]
	[KnownType(typeof(System.EventArgs))]
	[KnownType(typeof(AdvancedAnswer))]
	[KnownType(typeof(TextAnswerAction))]
	[KnownType(typeof(AnswerType))]
	[KnownType(typeof(Answers.Answer[]))]
	[KnownType(typeof(Answers.Answer))]
	[KnownType(typeof(MultipleAnswerFlags))]
	public class Question
	{
		// Holds child elements that FromXElement does not recognise, and anything set through
		// SetProperty. ToXElement turns each key into an element name, so keys must be valid XML
		// names or XName conversion throws.
		[DataMember]
		private Dictionary<string, string> customProperties = new Dictionary<string, string>();

		public Question()
		{
			// Fields are assigned directly, so neither the Type setter nor the Answer setter runs
			// here: CustomPoints stays empty and no answer sorting happens. With an empty answer
			// and no AdvancedAnswer, the Answer getter reports the localized no-answer label.
			inputNumber = 0;
			questionID = 0;
			type = QuestionType.Invalid;
			answer = string.Empty;
			category = string.Empty;
			points = 0;
			points_total = 0;
			slideNumber = 0;
			isSpontaneousQuestion = false;
			spontaneousQuestionNumber = 0;
			repose = false;
			notes = string.Empty;
			customPoints = new Dictionary<string,int>();
			alternateAnswers = new List<string>();
			skip = false;
			this.AnswerSlides = new List<System.Drawing.Image>();
			this.AnswerSlideBase64Images = new List<string>();
			this.demographicDesc = "";
            this.standards = new StandardList();
            this.RevisionCount = 0;
            this.UseQuestionText = false;
            this.QuestionText = null;
            this.AlternateText = new List<string>();
            this.AlternateTextType = TextType.Paragraph;
			this.AdvancedAnswer = null;
		}

		public static Question FromXElement(XElement question)
		{
			Question q = new Question();
			// Explicit casts of a missing XAttribute to int or bool throw, so ID, SlideNumber,
			// InputNumber, Points, Type and Repose are required. The string casts used for
			// elements just yield null when the element is absent.
			q.QuestionID = (int)question.Attribute("ID");
			q.SlideNumber = (int)question.Attribute("SlideNumber");
			q.InputNumber = (int)question.Attribute("InputNumber");
			q.Points = (int) question.Attribute("Points");
			// Answer is assigned while Type is still Invalid, so CheckMultipleMark does not sort a
			// loaded answer; the file's character order is kept.
			q.Answer = (string)question.Element("Answer");
			q.AdvancedAnswer = AdvancedAnswerFactory.Create(question.Element("AdvancedAnswer"));
			// Assigning Type parses the enum name written by ToXElement and rebuilds CustomPoints
			// for that type. An unknown name throws.
			q.Type = (QuestionType)Enum.Parse(typeof(QuestionType), (string)question.Attribute("Type"));
			q.Repose = (bool)question.Attribute("Repose");
            // Files without IsVote load with SplitAnswers false.
            if(question.Attribute("IsVote") == null)
                q.splitAnswers = false;
            else
                q.SplitAnswers = (bool)question.Attribute("IsVote");
			
			q.Notes = (string)question.Element("Notes");
			// The image stays as base64 text here; it is decoded only when Image is read or
			// ConvertBase64ImageStringToImage runs.
			q.base64ImageString = (string)question.Element("Image");

			if(question.Element("Demographic") != null)
			{
				XmlDocument xmlDoc = new XmlDocument();
				try
                {
					// The element is reparsed into an XmlDocument and then removed from it, so
					// Demographic is a detached XmlElement whose owner is that document.
					xmlDoc.LoadXml(question.Element("Demographic").ToString());
					XmlElement x = xmlDoc.DocumentElement;
					xmlDoc.RemoveChild(x);
					q.Demographic = x;
					// Any failure in this block is swallowed and keeps whatever was set before it.
					// For example, a missing Description attribute leaves Demographic set,
					// DemographicDesc as "" and DemographicGroup null.
					q.DemographicDesc = q.Demographic.Attributes["Description"].Value;
					// The XPath finds the first Groups element at any depth, and each child node
					// contributes its Name attribute.
					XmlNode xn = q.Demographic.SelectSingleNode("descendant::Groups");
					if(xn != null)
					{
						q.DemographicGroup = new ArrayList();
						foreach(XmlNode gnode in xn)
						{
							q.DemographicGroup.Add(gnode.Attributes["Name"].Value);
						}
					}
				}
				catch(System.Exception)
				{}
			}

			var standardElements = question.Elements("Standards");
			q.Standards = StandardList.FromFileElements(standardElements);

			// Only child elements are scanned, not attributes; the value is the element's
			// concatenated text. LargeImage is not a predefined name, so a LargeImage written by
			// ToXElementWithLargeImage returns here as a custom property.
			var properties = question.Elements();
			foreach(var property in properties)
			{
				if(!predefinedFields.Contains(property.Name.LocalName))
				{
					q.SetProperty(property.Name.LocalName, property.Value);
				}
			}

			return q;
		}

		// Child element names that FromXElement handles or skips itself. AnswerSlides is listed so
		// the element ToXElement writes is not stored as a custom property, although FromXElement
		// reads no slides from it.
		[NonSerialized]
		private static readonly string[] predefinedFields = new string[] {"Answer", "Notes", "Image", "Demographic", "AdvancedAnswer", "Standards", "AnswerSlides"};

		public XElement ToXElementWithLargeImage(bool includeAnswerSlides = false)
		{
			// Decodes the base64 string into the live image and empties the string, so everything
			// below works on the Image object.
			ConvertBase64ImageStringToImage();

			string highQualityImageString = string.Empty;
			// An image wider than 640 pixels becomes its own high-quality copy; both fields then
			// hold the same reference.
			if(HighQualityImage == null && Image != null && Image.Width > 640)
			{
				HighQualityImage = Image;
			}
			if(HighQualityImage != null)
			{
				// The large copy must be encoded now. Assigning Image below disposes the old image
				// and, when the two were shared, also drops the HighQualityImage reference.
				highQualityImageString = Data.ConvertImageToBase64String(HighQualityImage, ImageFormat.Jpeg, 100);
			}

			if(!string.IsNullOrEmpty(highQualityImageString) && this.Image != null)
			{
				// The stored image shrinks to a thumbnail fitted to 160x120 only when a large
				// image exists. A 600-pixel-wide image with no HighQualityImage is not resized,
				// only re-encoded below.
				Size s = Lorvator.Utility.GraphicsUtils.ResizeSizeProportionallyToSize(this.Image.Size,new Size(160,120));
				this.Image = Interact.Design.Utility.ReSizeImage(s.Height, s.Width, this.Image);
			}

			// Re-encodes the thumbnail at quality 100 and disposes the live image, so only base64
			// remains for ToXElement to write.
			ConvertImageToBase64ImageString(100);

			XElement q = ToXElement(includeAnswerSlides);
			if(!string.IsNullOrEmpty(highQualityImageString))
			{
				// Any LargeImage already among the custom properties is dropped first, so the
				// element appears once.
				q.Elements("LargeImage").Remove();
				q.Add(new XElement("LargeImage", highQualityImageString));
			}

			return q;
		}
		public XElement ToXElement(bool includeAnswerSlides = false)
		{
			// The Answer element uses the Answer property, not the field. An empty answer is
			// written as the localized no-answer label, which HasAnswer later recognises, and with
			// an AdvancedAnswer the derived display string is written. Image is taken from
			// base64ImageString only, so a live image with an empty string is written as an empty
			// element.
			XElement q = new XElement("Question",
				new XAttribute("ID", QuestionID),
				new XAttribute("SlideNumber", SlideNumber),
				new XAttribute("InputNumber", InputNumber),
				new XAttribute("Points", Points),
				new XAttribute("Type", Type),
				new XAttribute("Repose", Repose),
                new XAttribute("IsVote", SplitAnswers),
				new XElement("Answer", this.Answer),
				new XElement("Notes", Notes),
				new XElement("Image", base64ImageString));

			// The null test uses the field; the element is copied by reparsing its OuterXml.
			if(demographic != null)
				q.Add(XElement.Parse(Demographic.OuterXml));

			if(AdvancedAnswer != null)
				q.Add(AdvancedAnswer.ToXElement());

			if(Standards != null)
			{
				// Each root-level Standards element of the standards document is copied directly
				// under Question.
				var xDoc = Standards.ToXDocument();
				foreach(var standardElement in xDoc.Root.Elements("Standards"))
				{
					q.Add(standardElement);
				}
			}

			if(includeAnswerSlides && (AnswerSlides.Count > 0 || AnswerSlideBase64Images.Count > 0))
			{
				// Index i takes the base64 list entry when one exists, otherwise AnswerSlides[i].
				// With two strings and three images, slides 0 and 1 come from strings and slide 2
				// from AnswerSlides[2].
				int count = Math.Max(AnswerSlides.Count, AnswerSlideBase64Images.Count);

				XElement answerSlides = new XElement("AnswerSlides");
				q.Add(answerSlides);

				for (int i = 0; i < count; i++)
				{
					string base64 = string.Empty;
					Image image = null;
					
					if(AnswerSlideBase64Images.Count > i)
					{
						base64 = AnswerSlideBase64Images[i];
						// The decoded image only tells whether the data is already JPEG; non-JPEG
						// data is re-encoded. The using block disposes this temporary, but images
						// taken from AnswerSlides are left undisposed.
						using (image = Data.ConvertBase64ToImage(base64))
						{
							if (!image.RawFormat.Equals(ImageFormat.Jpeg))
							{
								base64 = Data.ConvertImageToBase64String(image, ImageFormat.Jpeg);
							}
						}
					}
					else
					{
						image = AnswerSlides[i];
						base64 = Data.ConvertImageToBase64String(image, ImageFormat.Jpeg);
					}

					XElement element = new XElement("Slide", new XElement("Image", base64));

					answerSlides.Add(element);
				}
			}

			// Custom properties are appended after all fixed content.
			foreach(var item in customProperties)
			{
				q.Add(new XElement(item.Key, item.Value));
			}

			return q;
		}

		public override int GetHashCode()
		{
			// Weighted sum of fields plus the Answer hash. For ID 2, slide 3, type value 4 and
			// points 5 it gives 200000+3000+400+5 = 203405 before the Answer hash is added. It
			// uses the points field, not the Points property, and changes whenever any of these
			// values changes.
			int hashcode = this.QuestionID * 100000;
			hashcode += this.SlideNumber * 1000;
			hashcode += ((int)this.Type) * 100;
			hashcode += this.points;
			hashcode += this.Answer.GetHashCode();
			return hashcode;
		}

		#region Properties

		#region InputNumber
		private int inputNumber;
		[DataMember]
		public int InputNumber
		{
			get { return inputNumber; }
			set { inputNumber = value; }
		}
		#endregion

        #region RevisionCount
        [DataMember]
        public int RevisionCount { get; set; }
        #endregion
        
        #region RevisionString
        [DataMember]
        public string RevisionString { get; set; }
        #endregion

        #region SlideIdentity
        public string GetSlideIdentity()
        {
            // RevisionString "abc" with RevisionCount 2 gives "abc.2"; a null RevisionString
            // concatenates as empty and gives ".2".
            return this.RevisionString + "." + this.RevisionCount.ToString();
        }
        #endregion

		#region Standards
		private StandardList standards;
		[DataMember]
		public StandardList Standards
		{
			get { return this.standards; }
			set { this.standards = value; }
		}
		#endregion

		#region QuestionID
		private int questionID;
		[DataMember]
		public int QuestionID
		{
			get { return questionID; }
			set { questionID = value; }
		}
		#endregion

		#region SlideNumber
		private int slideNumber;
		[DataMember]
		public int SlideNumber
		{
			get { return slideNumber; }
			set { slideNumber = value; }
		}
		#endregion
		
		#region AnswerSlide
		// Parallel to AnswerSlideBase64Images by index; ToXElement prefers the base64 entry where
		// both exist.
		[DataMember]
		public List<Image> AnswerSlides { get; set; }
		#endregion

		[DataMember]
		public List<string> AnswerSlideBase64Images { get; set; }

		#region Type
		private QuestionType type;
		[DataMember]
		public QuestionType Type
		{
			get { return type; }
			set 
			{
				// Every change of Type replaces CustomPoints with one zero entry per answer
				// option, discarding earlier values, so set Type before filling CustomPoints. A
				// repeated option would make Add throw.
				type = value;
				customPoints = new Dictionary<string,int>();
				List<string> list = Data.GetAnswerOptions(value);
				foreach(string s in list)
				{
					customPoints.Add(s, 0);
				}
			}
		}
		#endregion

		#region Answer
		private string answer;
		[DataMember]
		public string Answer
		{
			get 
			{ 
				// The getter derives the display answer. With no AdvancedAnswer, an empty field
				// gives the uppercased localized no-answer label and a null field stays null. The
				// cast below throws if AdvancedAnswer is some other IAdvancedAnswer
				// implementation.
				if(this.answer != null && this.answer.Length == 0 && this.AdvancedAnswer == null)
					return Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Label.NOANSWER].ToUpper();
				else if (AdvancedAnswer != null)
				{
					string answerString = String.Empty;
					int points = 0;
					AdvancedAnswer advancedAnswer = (AdvancedAnswer) this.AdvancedAnswer;
					
					// A numeric range with exactly two bounds is shown by its own ToString.
					if(advancedAnswer.AnswerType == AnswerType.NumericRange && advancedAnswer.Answers.Count == 2)
					{
						return advancedAnswer.ToString();
					}
					else if(Type == QuestionType.MultipleChoiceMultipleAnswer1 ||
					        Type == QuestionType.MultipleChoiceMultipleAnswer2 ||
					        Type == QuestionType.MultipleChoiceMultipleAnswer3 ||
					        Type == QuestionType.MultipleChoiceMultipleAnswer4 ||
					        Type == QuestionType.Ranking)
					{
						string s = this.AdvancedAnswer.ToString();
						// Multi-answer and ranking types show the whole advanced answer with every
						// "* " removed.
						return s.Replace("* ","");
					}
					else
					{
						// Otherwise the text of the highest-scoring answer wins; ties keep the
						// first. With points 0, 5, 5 the second answer is returned. If no answer
						// has positive points, the result is empty.
						foreach (Answers.Answer ans in advancedAnswer.Answers)
						{
							if(ans.Points > points)
							{
								points = ans.Points;
								answerString= ans.ToString();
							}
						}
						
						return answerString;
					}
				}
				else
					return answer;
			}
			set 
			{
				// Reading Points before writing it back means that, when an AdvancedAnswer is set,
				// its derived points are copied into the plain points field.
				int temp = this.Points;
				answer = value;
				this.Points = temp;
				// Sorts the characters for multi-select types. For those types a null value makes
				// this call throw.
				this.CheckMultipleMark();
			}
		}
		
		// Not a data member itself; it travels as XML through AdvancedAnswerData.
		public IAdvancedAnswer AdvancedAnswer { get; set; }
		
		[DataMember]
		public XElement AdvancedAnswerData
		{
			get
			{
				return AdvancedAnswer == null ? null : AdvancedAnswer.ToXElement();
			}
			
			set
			{
				// Assigning null leaves the current AdvancedAnswer unchanged.
				if(value != null) AdvancedAnswer = AdvancedAnswerFactory.Create(value);
			}
		}
		#endregion

		#region AlternateAnswer
		private List<string> alternateAnswers;
		
		[DataMember]
		public List<string> AlternateAnswers
		{		
			// Read-only reference to the list created in the constructor; callers add alternates
			// to it directly, and CheckAnswer consults them only when the main comparison fails.
			get { return alternateAnswers; }
		}
		#endregion

		#region Points
		private int points;
		private int points_total;

		[DataMember]
		public int Points
		{
			get
			{
				// The stored field is ignored while an AdvancedAnswer is set, so the setter has no
				// visible effect then.
				if(this.AdvancedAnswer != null)
				{
					int points = 0;
					AdvancedAnswer advancedAnswer = (AdvancedAnswer) this.AdvancedAnswer;
					bool hasAndFlag = advancedAnswer.AnswerType == AnswerType.Multiple && advancedAnswer.Answers.Count > 0 && advancedAnswer.Answers[0].Flags == MultipleAnswerFlags.AND;
					if(advancedAnswer.IgnoreItemOrder && advancedAnswer.AnswerType == AnswerType.Sequence)
					{
						// For an order-independent sequence, points equal the number of item
						// characters in the first answer. "A, B, C" becomes "ABC", giving 3. At
						// least one answer must exist.
						string str = advancedAnswer.Answers[0].Text.Replace(",",""); 
						str = str.Replace(" ",""); 
						return str.Length;
					}
					else if(advancedAnswer.IgnoreItemOrder && hasAndFlag)
					{
						// An order-independent AND answer is worth one point per listed answer.
						return advancedAnswer.Answers.Count;
					}
					else
					{
						// Otherwise the highest answer score is used, or 0 if none is positive.
						foreach (Answers.Answer ans in advancedAnswer.Answers)
						{
							if(ans.Points > points)
								points = ans.Points;
						}
						return points;
					}
				}
				else
					return this.points;
			}
			set { points = value; }
		}
		[DataMember]
		public int Points_Total
		{
			get { return points_total; }
			set { points_total = value; }
		}
		#endregion

		#region CustomPoints
		private Dictionary<string, int> customPoints;
		
		// Not a data member; rebuilt with zeros whenever Type is set.
		public Dictionary<string, int> CustomPoints
		{
			get { return customPoints; }
			set { customPoints = value; }
		}
		#endregion

		#region Category
		private string category;
		// Not a data member and not written by ToXElement, so it is not serialized by either path.
		public string Category
		{
			get { return category; }
			set { category = value; }
		}
		#endregion

		#region IsSpontaneousQuestion
		private bool isSpontaneousQuestion;
        [DataMember]
		public bool IsSpontaneousQuestion
		{
			get { return isSpontaneousQuestion; }
			set { isSpontaneousQuestion = value; }
		}
		#endregion

		#region SpontaneousQuestionNumber
		private int spontaneousQuestionNumber;
        [DataMember]
		public int SpontaneousQuestionNumber
		{
			get { return spontaneousQuestionNumber; }
			set { spontaneousQuestionNumber = value; }
		}
		#endregion

		#region Time
		private int time;
		[DataMember]
		public int Time
		{
			get { return time; }
			set { time = value; }
		}
		#endregion

		#region Notes
		private string notes;
		[DataMember]
		public string Notes
		{
			get { return notes; }
			set { notes = value; }
		}
		#endregion

		#region Image
		private Image image;

		[DataMember]
		public Image Image
		{
			get
			{
				// When only base64 exists, the decoded image is not stored in the field, so each
				// read decodes again.
				if (image != null)
					return image;
				else if (!string.IsNullOrEmpty(this.base64ImageString))
					return Data.ConvertBase64ToImage(this.base64ImageString);
				else 
					return null;
			}
			set 
			{
				// Assigning the current image is a no-op; otherwise the disposal below would
				// destroy the value being kept.
				if(image == value)
					return;

				if(image != null)
				{
					// A shared high-quality reference is cleared first so it never points at the
					// disposed image.
					if(image == highQualityImage)
						highQualityImage = null;
					image.Dispose();
					image = null;
				}
				if(value != null)
				{
					image = value;
					// After assignment the live image and its default-quality base64 JPEG coexist.
					this.base64ImageString = Data.ConvertImageToBase64String(value, ImageFormat.Jpeg);
				}
				else
				{
					this.base64ImageString = string.Empty;
				}
			}
		}
		[DataMember]
		public Image HighQualityImage
		{
            // Returns the field as is; this getter never decodes anything.
            get { return highQualityImage ?? null; }
			set
			{
				if(highQualityImage == value)
					return;

				if(highQualityImage != null)
				{
                    // When the two fields share the image, the image field is cleared too, so it
                    // never holds the disposed object. The new value is not disposed or encoded.
                    if(image == highQualityImage)
	                    image = null;
					highQualityImage.Dispose();
					highQualityImage = null;
				}
				highQualityImage = value;
			}
		}
		private Image highQualityImage;

		[DataMember]
		public string Base64ImageString
		{
			get { return this.base64ImageString; }
			// Writes only the string. While a live image is set, the Image getter keeps returning
			// that image instead of this string.
			set { this.base64ImageString = value; }
		}
		#endregion

		private string base64ImageString;

        public bool HasImage { get { return image != null || !string.IsNullOrEmpty(this.base64ImageString); } }

        public void DisposeImage(bool alsoDisposeHighQualityImage = true)
        {
			// A separate high-quality image is disposed only on request; a shared one is handled
			// with the image so it is disposed once. The base64 string is kept, so HasImage can
			// stay true and Image decodes again.
			if (alsoDisposeHighQualityImage && highQualityImage != null && !ReferenceEquals(highQualityImage, image))
			{
				highQualityImage.Dispose();
				highQualityImage = null;
			}
			if (image != null)
			{
				if (ReferenceEquals(highQualityImage, image))
					highQualityImage = null;
				image.Dispose();
				image = null;
			}
		}

		public void ConvertBase64ImageStringToImage()
		{
			// An existing live image is kept, and the string is emptied either way.
			if (this.image == null)
				this.image = Data.ConvertBase64ToImage(this.base64ImageString);
			this.base64ImageString = string.Empty;
		}

		// The default quality of -1 is passed unchanged to the encoder helper. With no live image
		// nothing happens.
		public void ConvertImageToBase64ImageString(int quality=-1)
		{
			if(this.image != null)
			{
				this.base64ImageString = Data.ConvertImageToBase64String(this.image, ImageFormat.Jpeg, quality);
				// The live image is disposed after encoding; a shared high-quality reference is
				// cleared so it does not point at the disposed object.
				image.Dispose();
				if(this.image == this.highQualityImage)
					this.highQualityImage = null;
				this.image = null;
			}
		}

		#region Demographic
		private XmlElement demographic;
		[DataMember]
		public XmlElement Demographic
		{
			get { return demographic; }
			set { demographic = value; }
		}
		#endregion

		#region DemographicDesc
		private string demographicDesc;
		[DataMember]
		public string DemographicDesc
		{
			get { return demographicDesc; }
			set { demographicDesc = value; }
		}
		#endregion

		#region DemographicGroup
		private ArrayList demographicGroup;
		[DataMember]
		public ArrayList DemographicGroup
		{
			get { return demographicGroup; }
			set { demographicGroup = value; }
		}
		#endregion

		#region HasAnswer
		[DataMember]
		public bool HasAnswer
		{
			get 
			{ 
				// An answer counts as missing when there is no AdvancedAnswer and the field is
				// null, empty, "NONE" in any case, or the localized no-answer label. The label
				// check matches what the Answer getter returns and ToXElement writes for an empty
				// answer.
				if((this.answer == null || this.answer.Length == 0 || 
                   this.answer.ToUpper() == "NONE" ||
					(Languages.ReadCsv.SharedLocalizer != null
					 && Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Label.NOANSWER] != null 
                     && this.answer.ToUpper() == Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Label.NOANSWER].ToUpper())) 
				   && this.AdvancedAnswer == null)
				    return false;
				    
				else
				{
					if(this.AdvancedAnswer != null)
					{
						return this.AdvancedAnswer.HasAnswer();
					}
					else
						return true;
				}
			}
			// Writes are discarded; the value is always computed.
			set
			{ }
		}
		#endregion

		#region Skip
		private bool skip;
        [DataMember]
		public bool Skip
		{
			get { return skip; }
			set { skip = value; }
		}
		#endregion

		#region SplitAnswers
		private bool splitAnswers;

        // Written and read in XML as the IsVote attribute.
        [DataMember]
		public bool SplitAnswers
		{
			get { return splitAnswers; }
			set { splitAnswers = value; }
		}
		#endregion

		// These four members travel only through DataContract serialization; ToXElement does not
		// write them.
		[DataMember]
		public bool UseQuestionText { get; set; }

		[DataMember]
		public string QuestionText { get; set; }
		
		[DataMember]
		public List<string> AlternateText { get; set; }
		
		[DataMember]
		public TextType AlternateTextType { get; set; }
		#endregion

		public void SetProperty(string property, string value)
		{
			// Adds the key or overwrites its value.
			if(!customProperties.ContainsKey(property))
			{
				customProperties.Add(property, value);
			}
			else
				customProperties[property] = value;
		}
		
		public string GetProperty(string property)
		{
			if(customProperties.ContainsKey(property))
				return customProperties[property];
			else
				return null;
		}

		#region Methods

		#region Misc.
		public string GetWrongAnswer()
		{
			// Builds a response that the simple comparison treats as wrong. Yes/no, true/false and
			// numeric entry ask CheckAnswer, which may rewrite the stored answer.
			switch (type)
			{
				case QuestionType.YesNo:
					if (this.CheckAnswer("Y"))
						return "N";
					else
						return "Y";
				case QuestionType.TrueFalse:				
					if (this.CheckAnswer("T"))
						return "F";
					else
						return "T";
				case QuestionType.NumericEntry:
					if (this.CheckAnswer("0"))
						return "1";
					else
						return "0";
				case QuestionType.MultipleChoiceOneAnswer:
				case QuestionType.MultipleChoiceTwoAnswer:
				case QuestionType.MultipleChoiceThreeAnswer:
				case QuestionType.MultipleChoiceFourAnswer:
				case QuestionType.MultipleChoiceFiveAnswer:
					// A maps to B, and every other letter up to F maps to the letter before it, so
					// "C" gives "B". Any other answer gives "A".
					if (this.Answer=="A")
						return "B";
					else if (this.Answer=="B")
						return "A";
					else if (this.Answer=="C")
						return "B";
					else if (this.Answer=="D")
						return "C";
					else if (this.Answer=="E")
						return "D";
					else if (this.Answer=="F")
						return "E";
					else
						return "A";
				case QuestionType.MultipleChoiceMultipleAnswer1:
				case QuestionType.MultipleChoiceMultipleAnswer2:
				case QuestionType.MultipleChoiceMultipleAnswer3:
				case QuestionType.MultipleChoiceMultipleAnswer4:
				case QuestionType.Ranking:
					if (this.Answer == "A")
						return "B";
					else
						return "A";
				case QuestionType.Key1:
				case QuestionType.Key2:
				case QuestionType.Key3:
				case QuestionType.Key4:
				case QuestionType.Key5:
				case QuestionType.Key6:
					if (this.Answer == "0")
						return "1";
					else
						return "0";
				default:
					return string.Empty;
			}
		}

		public AnswerStatus CheckAnswer(string remoteAnswer, out int answerPoints)
		{
			// AdvancedAnswer takes over entirely, including the points awarded.
			if(this.AdvancedAnswer != null)
			{
				return this.AdvancedAnswer.CheckAnswer(remoteAnswer, out answerPoints);
			}
			else
			{
				if (this.CheckAnswer(remoteAnswer))
				{
					// A correct plain answer earns the points field, and a wrong one earns 0.
					answerPoints = this.points;
					return AnswerStatus.Correct;
				}
				else
				{
					answerPoints = 0;
					return AnswerStatus.Incorrect;
				}
			}
		}

		private bool CheckAnswer(string remoteAnswer)
		{
			// A question without an answer accepts every response.
			if(!this.HasAnswer)
				return true;
				
			bool check = false;
			
			if (this.type == QuestionType.MultipleText1 || this.type == QuestionType.MultipleText2 || this.type == QuestionType.MultipleText3)
			{
				// Multi-line text answers compare with newlines as ';'. The stored field is
				// rewritten too, as in the branches below, so the Answer property afterwards shows
				// the normalized form.
				remoteAnswer = remoteAnswer.Replace('\n', ';');
				this.answer = this.answer.Replace('\n', ';');
			}
			
			if (this.type == QuestionType.YesNo)
			{
				// The key matches "Y" or the localized Yes in any case, but the response must be
				// exactly uppercase "Y".
				if (this.answer.ToUpper() == "Y" || this.answer.ToUpper() == Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Label.Yes].ToUpper())
				{
					if (remoteAnswer == "Y")
						check = true;
				}
				if (this.answer.ToUpper() == "N" || this.answer.ToUpper() == Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Label.No].ToUpper())
				{
					if (remoteAnswer == "N")
						check = true;
				}
			}
			else if (this.type == QuestionType.TrueFalse)
			{
				if (this.answer.ToUpper() == "T" || this.answer.ToUpper() == Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Label.TRUE].ToUpper())
				{
					if (remoteAnswer == "T")
						check = true;
				}
				if (this.answer.ToUpper() == "F" || this.answer.ToUpper() == Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Label.FALSE].ToUpper())
				{
					if (remoteAnswer == "F")
						check = true;
				}
			}
			else if (type == QuestionType.Sequence1 ||
			         type == QuestionType.Sequence2 ||
			         type == QuestionType.Sequence3 ||
			         type == QuestionType.Sequence4 ||
			         type == QuestionType.Sequence5 ||
			         type == QuestionType.MultipleSelection1 ||
			         type == QuestionType.MultipleSelection2 ||
			         type == QuestionType.MultipleSelection3 ||
			         type == QuestionType.MultipleSelection4 ||
			         type == QuestionType.MultipleSelection5)
			{
				// Letters A to J become digits 1 to 9 and 0 on both sides, so "ACB" equals "132".
				// Case is ignored, but order and commas count: "b,c" becomes "2,3" and does not
				// equal "23".
				string s1 = answer.ToUpper();
				s1 = s1.Replace("A","1");
				s1 = s1.Replace("B","2");
				s1 = s1.Replace("C","3");
				s1 = s1.Replace("D","4");
				s1 = s1.Replace("E","5");
				s1 = s1.Replace("F","6");
				s1 = s1.Replace("G","7");
				s1 = s1.Replace("H","8");
				s1 = s1.Replace("I","9");
				s1 = s1.Replace("J","0");
				string s2 = remoteAnswer.ToUpper();
				s2 = s2.Replace("A","1");
				s2 = s2.Replace("B","2");
				s2 = s2.Replace("C","3");
				s2 = s2.Replace("D","4");
				s2 = s2.Replace("E","5");
				s2 = s2.Replace("F","6");
				s2 = s2.Replace("G","7");
				s2 = s2.Replace("H","8");
				s2 = s2.Replace("I","9");
				s2 = s2.Replace("J","0");
				check = s2 == s1;
			}
			else if (type == QuestionType.NumericEntry)
			{
				double d1;
				double d2;
				
				// handle fractions and subtraction
				if(answer.Contains("/"))
				{
					string[] strs = answer.Split('/');
					double s1,s2;
					double.TryParse(strs[0], out s1);
					double.TryParse(strs[1], out s2);
					d1 = s1/s2;
				}
				else if(answer.Contains("-")) // answer by subtraction
				{
					string[] strs = answer.Split('-');
					double s1=0, s2;
					if(strs.Length == 2)
					{
						double.TryParse(strs[0], out s1);
						double.TryParse(strs[1], out s2);
					
						d1 = s1 - s2;
					}
					else
						double.TryParse(answer, out d1);
				}
				else
					double.TryParse(answer, out d1);
					
				// handle student input	
				if(remoteAnswer.Contains("/"))
				{
					string[] strs = remoteAnswer.Split('/');
					double s1,s2;
					double.TryParse(strs[0], out s1);
					double.TryParse(strs[1], out s2);
					d2 = s1/s2;
				}
				else if(remoteAnswer.Contains("-")) // answer by subtraction
				{
					string[] strs = remoteAnswer.Split('-');
					double s1=0, s2;
					if(strs.Length == 2)
					{
						double.TryParse(strs[0], out s1);
						double.TryParse(strs[1], out s2);
					
						d2 = s1 - s2;
					}
					else
						double.TryParse(remoteAnswer, out d2);
				}
				else
					double.TryParse(remoteAnswer, out d2);
				
				// The two doubles must be exactly equal, so "1/3" does not match "0.333".
				check = d1 == d2;
			}
			else if (type == QuestionType.Fraction1A ||
			         type == QuestionType.Fraction1B ||
                     type == QuestionType.Fraction2 ||
                     type == QuestionType.Fraction3A ||
                     type == QuestionType.Fraction3B ||
			         type == QuestionType.Fraction4A ||
			         type == QuestionType.Fraction4B ||
                     type == QuestionType.Fraction4C
			)
			{
				// Fraction answers drop commas on both sides and compare case-sensitively.
				this.answer = this.answer.Replace(",","");
				remoteAnswer = remoteAnswer.Replace(",","");
				check = (remoteAnswer == this.answer);
			}
            else if (type == QuestionType.MultipleChoiceOneAnswer ||
		             type == QuestionType.MultipleChoiceTwoAnswer ||
                     type == QuestionType.MultipleChoiceThreeAnswer ||
		             type == QuestionType.MultipleChoiceFourAnswer ||
                     type == QuestionType.MultipleChoiceFiveAnswer ||
                     type == QuestionType.MultipleResponse1 ||
		             type == QuestionType.MultipleResponse2 ||
                     type == QuestionType.MultipleResponse3 ||
		             type == QuestionType.MultipleResponse4 ||
                     type == QuestionType.MultipleResponse5 ||
	                 type == QuestionType.MultipleChoiceMultipleAnswer1 ||
	                 type == QuestionType.MultipleChoiceMultipleAnswer2 ||
                     type == QuestionType.MultipleChoiceMultipleAnswer3 ||
	                 type == QuestionType.MultipleChoiceMultipleAnswer4 ||
                     type == QuestionType.Ranking
			)
			{
				// Only the stored answer loses commas and spaces, and case is ignored. "A, C" is
				// stored as "AC" and matches "ac" but not "A,C".
				this.answer = this.answer.Replace(",","");
				this.answer = this.answer.Replace(" ","");
				check = remoteAnswer.ToUpper() == this.answer.ToUpper();
			}
			else
			{
				this.answer = this.answer.Replace(",","");
				this.answer = this.answer.Replace(" ","");
				check = (remoteAnswer.ToUpper() == this.answer.ToUpper());
			}
			
			if (!check)
			{
				// Alternates use the same yes/no and true/false mapping; for every other type a
				// plain case-insensitive comparison is made without stripping. The first match
				// ends the loop.
				if(alternateAnswers != null && alternateAnswers.Count > 0)
				{
					foreach(string s in alternateAnswers)
					{
						if (type == QuestionType.YesNo)
						{
							if (s.ToUpper() == "Y" || s.ToUpper() == Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Label.Yes].ToUpper())
							{
								if (remoteAnswer == "Y")
									check = true;
							}
							if (s.ToUpper() == "N" || s.ToUpper() == Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Label.No].ToUpper())
							{
								if (remoteAnswer == "N")
									check = true;
							}
						}
						else if (this.type == QuestionType.TrueFalse)
						{
							if (s.ToUpper() == "T" || s.ToUpper() == Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Label.TRUE].ToUpper())
							{
								if (remoteAnswer == "T")
									check = true;
							}
							if (s.ToUpper() == "F" || s.ToUpper() == Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Label.FALSE].ToUpper())
							{
								if (remoteAnswer == "F")
									check = true;
							}
						}
						else
							check = remoteAnswer.ToUpper() == s.ToUpper();
							
						if(check)
							break;
					}
				}
			}
			return check;
		}
		#endregion
		
		#region Repose
		private bool repose;
		[DataMember]
		public bool Repose
		{
			get { return repose; }
			set { repose = value; }
		}

		public bool Reposed()
		{
			// Depends only on the visit count, not on the Repose flag.
			return this.visits > 1;
		}

		private int visits;
        [DataMember]
		public int Visits
		{
			get { return visits; }
			set { visits = value; } 
		}
		#endregion

		public void CopyTransitoryState(Question otherQuestion)
		{
			this.InputNumber = otherQuestion.InputNumber;
			this.Visits = otherQuestion.Visits;
			this.SpontaneousQuestionNumber = otherQuestion.SpontaneousQuestionNumber;
			this.Repose = otherQuestion.Repose;

			// The high-quality image is copied into a new Bitmap, so each question owns its own
			// and disposing one leaves the other intact. If the other question has none, this
			// question keeps its current one.
			if(otherQuestion.highQualityImage != null)
				this.HighQualityImage = new Bitmap(otherQuestion.highQualityImage);
		}
		
		private void CheckMultipleMark()
		{
			if (type == QuestionType.MultipleSelection1
			    || type == QuestionType.MultipleSelection2
			    || type == QuestionType.MultipleSelection3
			    || type == QuestionType.MultipleSelection4
			    || type == QuestionType.MultipleSelection5
			    || type == QuestionType.MultipleResponse1
			    || type == QuestionType.MultipleResponse2
			    || type == QuestionType.MultipleResponse3
			    || type == QuestionType.MultipleResponse4
			    || type == QuestionType.MultipleResponse5
			    || type == QuestionType.MultipleChoiceMultipleAnswer1
			    || type == QuestionType.MultipleChoiceMultipleAnswer2
			    || type == QuestionType.MultipleChoiceMultipleAnswer3
			    || type == QuestionType.MultipleChoiceMultipleAnswer4
			    || type == QuestionType.Ranking
			    )
			{
				// "NONE" in any case keeps its letters. Other answers are sorted by character
				// code, so "CA B" becomes " ABC" because the space sorts first.
				if (this.answer.ToUpper() != "NONE")
				{
					char[] s = this.answer.ToCharArray();
					System.Array.Sort(s);
					this.answer = new string(s);
				}
			}
		}
		#endregion
	}
}

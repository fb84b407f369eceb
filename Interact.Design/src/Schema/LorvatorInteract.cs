/*
 * Defines the XML shape of an activity document for XmlSerializer. A LorvatorInteract root with
 * platform and version attributes holds one Activity, which carries Properties, ID lists of linked
 * and prerequisite activities, and SlideSets. Each slide set holds answers, slides, print text and
 * standards, and each slide holds screen objects with position, size, styling, chart ranges and
 * data sets. Every leaf value, numbers, colours and flags included, is a string, so parsing and
 * range checks fall to the code that reads these objects. NewDataSet holds several
 * LorvatorInteract roots as repeated elements.
 */
using System;
using System.Xml.Serialization;

namespace Interact.Design.Schema
{
    /// <remarks/>
    [System.Xml.Serialization.XmlRootAttribute("", Namespace = "", IsNullable = false)]
    public class LorvatorInteract
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivity Activity;

        /// <summary>
        /// platform has no default and is left out of the output when null. version starts at
        /// 1.0.0, and because its DefaultValue matches, it is omitted from the written XML whenever
        /// it still equals 1.0.0. A document without a version attribute keeps the initializer
        /// value when read.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string platform;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1.0.0")]
        public string version = "1.0.0";
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivity
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivityProperties Properties;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ActivityID", typeof(string), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public string[] LinkedActivities;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ActivityID", typeof(string), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public string[] PreRequisites;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("SlideSet", typeof(LorvatorInteractActivitySlideSetsSlideSet), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public LorvatorInteractActivitySlideSetsSlideSet[] SlideSets;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ID;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Category;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductCode;
    }
 
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivityProperties
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Heading;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Author;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Weight;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TestNumber;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GradeLevel;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TotalPoints;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CreationDate;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Keyword", typeof(LorvatorInteractActivityPropertiesKeywordsKeyword), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivityPropertiesKeywordsKeyword[] Keywords;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivityPropertiesKeywordsKeyword
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetStandard
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Table;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ID;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetPrintText
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Question;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Answer;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectDataSetDataPoint
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string color;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectDataSet
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DataPoint", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectDataSetDataPoint[] DataPoint;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string color;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectYRange
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Min;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Max;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Label;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectXRange
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Min;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Max;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Label;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute]
    public class LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectRotation
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string X;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Y;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Z;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectColor
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectPropertiesAutoPlay
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Delay;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Play;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectProperties
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Visible;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Repeat;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ShowController;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PlayOnClick;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CloseOnFinish;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FullScreen;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Maximized;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AutoPlay", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectPropertiesAutoPlay[] AutoPlay;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectVector
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string X1;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Y1;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string X2;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Y2;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectShadow
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string VOffset;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HOffset;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Blur;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Color;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectSize
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Width;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Height;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectPosition
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string X;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Y;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObject
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Data;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Image;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Math;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string File;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectPosition Position;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectSize Size;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectShadow Shadow;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectVector Vector;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectProperties Properties;

        /// <remarks/>
        [System.Xml.Serialization.XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItem("Color", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectColor[] Transparency;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectRotation Rotation;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("XRange", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectXRange[] XRange;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("YRange", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectYRange[] YRange;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DataSet", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectDataSet[] DataSet;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DashStyle;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StartCap;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EndCap;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AntiAlias;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ForeColor;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FillColor;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DrawType;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TemplateItem;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ArrowHeads;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LineWidth;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Color;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SubType;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Filled;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Rounded;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Template;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Embedded;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ChartType;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetSlidesSlide
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string thumbnail;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Narration;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ScreenObject", typeof(LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObject), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObject[] ScreenObjects;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BackColor;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HasTemplate;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSetAnswersAnswer
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class LorvatorInteractActivitySlideSetsSlideSet
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Style;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Template;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TemplateStyle;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QuestionType;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ListOrder;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Answer", typeof(LorvatorInteractActivitySlideSetsSlideSetAnswersAnswer), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivitySlideSetsSlideSetAnswersAnswer[] Answers;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Slide", typeof(LorvatorInteractActivitySlideSetsSlideSetSlidesSlide), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public LorvatorInteractActivitySlideSetsSlideSetSlidesSlide[] Slides;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LorvatorInteractActivitySlideSetsSlideSetPrintText PrintText;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Standard", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public LorvatorInteractActivitySlideSetsSlideSetStandard[] Standards;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SlideID;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BulletType;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TimeLimit;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Points;
 
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Difficulty;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlRootAttribute("", Namespace = "", IsNullable = false)]
    public class NewDataSet
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("LorvatorInteract")]
        public LorvatorInteract[] Items;

    }


}

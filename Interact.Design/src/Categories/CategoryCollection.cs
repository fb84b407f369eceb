/*
 * Groups categories under string names in a sorted dictionary, each name mapping to a list with no
 * repeated category ID. Add creates a name's list on first use and drops a category whose ID is
 * already in that list. Serialize writes to an XmlWriter and XmlDoc builds an XmlDocument with the
 * same Categories, CategoryFile and Category layout, and Deserialize reads that layout back
 * through Add.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Interact.Design.Categories
{
	public class CategoryCollection : ICloneable
	{
		#region Data Members
		private SortedDictionary<string, List<Category>> m_categoriesCollection = new SortedDictionary<string, List<Category>>();
		#endregion

		#region Constructors
		public CategoryCollection()
		{
		}

		/// <summary>
		/// Each name gets a new list, but the Category objects themselves are shared, so changing a
		/// Level on the copy also changes it in the source.
		/// </summary>
		public CategoryCollection(CategoryCollection objectToCopy)
		{
			foreach (KeyValuePair<string, List<Category>> entry in objectToCopy.CategoriesCollection)
			{
				List<Category> categoryList = new List<Category>();
				foreach (Category category in entry.Value)
				{
					categoryList.Add(category);
				}
				m_categoriesCollection.Add(entry.Key, categoryList);
			}
		}
		#endregion

		#region ICloneable Members
		public object Clone()
		{
			return new CategoryCollection(this);
		}
		#endregion

		#region Public Properties & Methods
		public SortedDictionary<string, List<Category>> CategoriesCollection
		{
			get { return m_categoriesCollection; }
		}

		/// <summary>
		/// An unknown name throws KeyNotFoundException rather than returning an empty list.
		/// </summary>
		public List<Category> this[string collectionName]
		{
			get { return m_categoriesCollection[collectionName]; }
		}

		public void Add(string collectionName, Category category)
		{
			Add(collectionName, category.ID, category.Level);
		}

		/// <summary>
		/// Only the first level added for an ID is kept: Add("A", g, 1) then Add("A", g, 2) leaves
		/// one entry with level 1.
		/// </summary>
		public void Add(string collectionName, Guid categoryID, int categoryLevel)
		{
			if (m_categoriesCollection.ContainsKey(collectionName) == false)
			{
				m_categoriesCollection.Add(collectionName, new List<Category>());
			}

			List<Category> list = m_categoriesCollection[collectionName];

			Category category = new Category();
			category.ID = categoryID;
			category.Level = categoryLevel;

			// List.Contains uses Category.Equals, so this check is by ID only.
			if (list.Contains(category) == false)
			{
				list.Add(category);
			}
		}

		/// <summary>
		/// Lets foreach run over the collection itself, yielding names in sorted order; Serialize
		/// and XmlDoc rely on this.
		/// </summary>
		public SortedDictionary<string, List<Category>>.Enumerator GetEnumerator()
		{
			return m_categoriesCollection.GetEnumerator();
		}

		#region Serialize and Deserialize
		public void Serialize(XmlWriter w)
		{
			//Root
			w.WriteStartElement("Categories");
			foreach (KeyValuePair<string, List<Category>> keyValuePair in this)
			{
				w.WriteStartElement("CategoryFile");//Parent of all categories
				w.WriteAttributeString("Name", keyValuePair.Key);
				foreach (Category category in keyValuePair.Value)
				{
					w.WriteStartElement("Category");
					// Level is always written here, even when zero, unlike XmlDoc, which leaves it
					// out for zero.
					w.WriteAttributeString("Level", category.Level.ToString());
					w.WriteString(category.ID.ToString());
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}
			//End Root
			w.WriteEndElement();

		}

		public void Deserialize(XmlNode categoriesNode)
		{
			if (categoriesNode != null)
			{
				// Child element names are not checked; any child with a non-empty Name attribute
				// and at least one child node is read as a category file.
				foreach (XmlNode categoryFileNode in categoriesNode.ChildNodes)
				{
					XmlAttribute nameAttribute = categoryFileNode.Attributes["Name"];
					XmlNodeList categoryNodeList = categoryFileNode.ChildNodes;
					if (nameAttribute != null && nameAttribute.Value.Length > 0 && categoryNodeList.Count > 0)
					{
						string name = nameAttribute.Value;
						//Convert any objectives to categories
						if (name.Contains("_Objectives_"))
							name = name.Replace("_Objectives_", "_Categories_");
						foreach (XmlNode categoryNode in categoryNodeList)
						{
							if (categoryNode.InnerText.Length > 0)
							{
								// A Category without a Level attribute is read as level 0, since
								// XmlDoc omits Level when it is zero; text that is not a Guid
								// throws here.
								XmlAttribute levelAttribute = categoryNode.Attributes["Level"];
								// A Level attribute that is not an integer makes Convert.ToInt32
								// throw FormatException.
								Add(name, new Guid(categoryNode.InnerText), levelAttribute != null ? Convert.ToInt32(levelAttribute.Value) : 0);
							}
						}
					}
				}
			}
		}

		public XmlDocument XmlDoc()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Categories");
			doc.AppendChild(root);

			foreach (KeyValuePair<string, List<Category>> entry in this)
			{
				XmlElement categoryFile = doc.CreateElement("CategoryFile");
				root.AppendChild(categoryFile);
				XmlAttribute nameAttribute = doc.CreateAttribute("Name");
				nameAttribute.Value = entry.Key;
				categoryFile.Attributes.Append(nameAttribute);

				foreach (Category category in entry.Value)
				{
					XmlElement categoryElement = doc.CreateElement("Category");
					categoryFile.AppendChild(categoryElement);
					categoryElement.InnerText = category.ID.ToString();
					// Zero levels are left out here and come back as 0 when read by Deserialize.
					if (category.Level != 0)
					{
						XmlAttribute levelAttribute = doc.CreateAttribute("Level");
						categoryElement.Attributes.Append(levelAttribute);
						levelAttribute.Value = category.Level.ToString();
					}
				}
			}

			return doc;
		}
		#endregion
		#endregion
	}
}

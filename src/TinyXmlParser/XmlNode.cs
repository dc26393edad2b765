using System;
using UnityEngine;

namespace TinyXmlParser
{

	/// <summary>
	/// XmlNode represents a tag node in a XML tree structure.
	/// It can have childs (XmlNodeCollection) and attributes (AttributeCollection).
	/// </summary>
	[Serializable]
	public class XmlNode
	{
		/// <summary>
		/// The name of the tag node.
		/// </summary>
		public string Name = string.Empty;
		/// <summary>
		/// The XML node text.
		/// </summary>
		public string InnerText;
		/// <summary>
		/// A collection of attributes in the XML tag.
		/// </summary>
		public AttributeCollection Attributes = new AttributeCollection();
		/// <summary>
		/// The collections of childs of this node.
		/// </summary>
		public XmlNodeCollection ChildNodes = new XmlNodeCollection();

		/// <summary>
		/// Constructor to simple XmlNode.
		/// </summary>
		public XmlNode()
		{

		}

		/// <summary>
		/// Gets the first child node.
		/// </summary>
		public XmlNode FirstChild
		{
			get
			{
				// Throws when there are no children.
				return ChildNodes[0];
			}
		}

		/// <summary>
		/// Gets the first direct child node with the given name.
		/// </summary>
		public XmlNode this[string name]
		{
			get
			{
				foreach (XmlNode node in ChildNodes)
				{
					// Case-sensitive, unlike the tag search, which ignores case.
					if (node.Name.Equals(name))
						return node;
				}
				return null;
			}
		}

		/// <summary>
		/// Get a string that represents the current XML node.
		/// </summary>
		public override string ToString()
		{
			return ToString(0);
		}

		/// <summary>
		/// Get a string that represents the current XML node.
		/// </summary>
		/// <param name="depth">Actual depth level.</param>
		public string ToString(int depth)
		{
			string str = string.Empty;
			for (int i = 0; i < depth; i++)
			{
				str += "\t";
			}
			str += Name;
			// InnerText includes the raw markup of children, so child content appears twice in the
			// output.
			str += "\n"+InnerText;

			for (int i = 0; i < ChildNodes.Count; i++)
			{
				str += "\n" + ChildNodes[i].ToString(depth+1);
			}

			return str;
		}

		/// <summary>
		/// Function to deep search for a tag name.
		/// </summary>
		/// <param name="tagName">The tag name.</param>
		/// <param name="listNodes">The XmlNodeList to add all XmlNodes found.</param>
		public void GetElementsByTagNameRecursive(string tagName, ref XmlNodeList listNodes)
		{
			// Comparison ignores case by upper-casing both names.
			if (Name.ToUpper().Equals(tagName.ToUpper()))
			{
				listNodes.Add(this);
			}

			foreach (XmlNode child in ChildNodes)
			{
				child.GetElementsByTagNameRecursive(tagName, ref listNodes);
			}
		}
	}
}

using UnityEngine;
using System;
using System.Text.RegularExpressions;

namespace TinyXmlParser
{
	/// <summary>
	/// XmlDocument reprsents a XML document.
	/// XmlDocument inherits from XmlNode, because a XML document is a special node in the XML tree structure.
	/// </summary>
	public class XmlDocument : XmlNode
	{
		/// <summary>
		/// Depth of the node being parsed; at 1000 nested levels parsing stops returning content.
		/// </summary>
		private int limitDepth;

		/// <summary>
		/// Public constructor for a new XmlDocument.
		/// </summary>
		public XmlDocument()
		{
		}

		/// <summary>
		/// Finds all XmlNode that have a specific tag name.
		/// </summary>
		/// <param name="tagName">The node tag name to search for.</param>
		/// <returns>An XmlNodeList wiith a list of all nodes found.</returns>
		public XmlNodeList GetElementsByTagName(string tagName)
		{
			XmlNodeList nodes = new XmlNodeList();

			//check if the root is the searched tag
			if (Name.ToUpper().Equals(tagName.ToUpper()))
			{
				nodes.Add(this);
			}

			//search recursively in all child nodes
			foreach (XmlNode child in ChildNodes)
			{
				child.GetElementsByTagNameRecursive(tagName, ref nodes);
			}

			return nodes;
		}

		/// <summary>
		/// Load the contents of a XML document.
		/// </summary>
		/// <param name="xmlString">A string with the xml structure to initialize the XmlDocument.</param>
		public void LoadXml(string xmlString)
		{
			if (!xmlString.StartsWith("<"))
				throw new Exception("Invalid XML input!\n***\n"+xmlString);

			xmlString = RemoveXMLHeaderTag(xmlString);

			// Each top-level fragment becomes a child of the document, so the root element is
			// FirstChild.
			while (xmlString.Length>0)
			{
				XmlNode node = new XmlNode();
				xmlString = DetectNodeAndGetAttributes(xmlString, ref node);
				limitDepth--;
				// A comment or declaration gives no node.
				if (node.Name.Length > 0)
					ChildNodes.Add(node);
			}
		}

		private string DetectNodeAndGetAttributes(string xmlString, ref XmlNode node)
		{
			if (++limitDepth==1000)
				return string.Empty;

			int index1 = xmlString.IndexOf("<");
			int index2 = xmlString.IndexOf(">");

			if (index1 > -1 && index2 > index1)
			{
				// Only the first '>' is used, so a '>' inside an attribute value cuts the tag
				// short.
				string tempString = xmlString.Substring(index1+1, index2-index1-1);

				//is a config
				if (tempString[0] == '!')
				{
					return xmlString.Substring(index2+1, xmlString.Length-index2-1);
				}

				//is autoclose
				else if (tempString[tempString.Length-1] == '/')
				{
					string nodeTempName, nodeTempInnerText;

					int index3 = tempString.IndexOf(' ');

					if (index3 > -1)
					{
						nodeTempName = tempString.Substring(0, index3);
						// Drops the trailing '/' from the attribute text.
						nodeTempInnerText = tempString.Substring(index3+1, tempString.Length-index3-2);
					}
					else
					{
						nodeTempName = tempString.Substring(0, tempString.Length-1);
						nodeTempInnerText = string.Empty;
					}

					node.Name = nodeTempName;

					if (nodeTempInnerText.IndexOf('=') > -1)
						node.Attributes = GetAttributes(nodeTempInnerText);

					return xmlString.Substring(index2+1, xmlString.Length-index2-1);
				}

				//is open
				else
				{
					string nodeTempName, nodeTempInnerText;

					int index3 = tempString.IndexOf(' ');

					if (index3 > -1)
					{
						nodeTempName = tempString.Substring(0, index3);
						nodeTempInnerText = tempString.Substring(index3+1, tempString.Length-index3-1);
					}
					else
					{
						nodeTempName = tempString.Substring(0, tempString.Length);
						nodeTempInnerText = string.Empty;
					}

					node.Name = nodeTempName;

					if (nodeTempInnerText.IndexOf('=') > -1)
						node.Attributes = GetAttributes(nodeTempInnerText);

					string strFindEndTag = "</" + nodeTempName + ">";
					
					// The matching close tag: same-name elements nested in between open and close before
					// it; a missing tag gives -1 and Substring throws.
					int index4 = -1;
					Match tag = Regex.Match(xmlString.Substring(index2), "<" + Regex.Escape(nodeTempName) + @"(\s[^>]*)?(?<!/)>|" + Regex.Escape(strFindEndTag));
					for (int depth = 1; tag.Success && index4 < 0; tag = tag.NextMatch())
					{
						depth += tag.Value.StartsWith("</") ? -1 : 1;
						if (depth == 0) index4 = index2 + tag.Index;
					}

					string xmlInnerString = xmlString.Substring(index2+1, index4-index2-1);
					
					xmlInnerString = xmlInnerString.Trim();

					node.InnerText = xmlInnerString;


					// Text after the last child tag is dropped.
					while (xmlInnerString.IndexOf('<') > -1)
					{
						XmlNode innerNode = new XmlNode();
						xmlInnerString = DetectNodeAndGetAttributes(xmlInnerString, ref innerNode);
						limitDepth--;
						if (innerNode.Name.Length > 0)
							node.ChildNodes.Add(innerNode);
					}

					return xmlString.Substring(index4 + strFindEndTag.Length, xmlString.Length - (index4 + strFindEndTag.Length));
				}

			}

			return string.Empty;
		}

		private AttributeCollection GetAttributes(string attrib)
		{
			AttributeCollection attrColl = new AttributeCollection();
			int i;

			do
			{
				i = attrib.IndexOf('=');
				if (i > -1)
				{
					int q1 = attrib.IndexOf('"');
					if (q1 > -1)
					{
						// If no closing quote exists, IndexOf's -1 plus q1+1 is still at least 0,
						// so this check never fails.
						int q2 = attrib.Substring(q1+1).IndexOf('"')+q1+1;
						if (q2 > -1)
						{
							string nodeTempName;
							nodeTempName = attrib.Substring(0, i);
							nodeTempName = nodeTempName.Trim();
							string nodeTempInnerString;
							nodeTempInnerString = attrib.Substring(q1 + 1, q2 - q1 - 1);

							attrColl.Add(nodeTempName, nodeTempInnerString);

							// Only double-quoted values are read; a repeated attribute name throws
							// on Add.
							attrib = attrib.Substring(q2 + 1);
						}
					}
					else
						break;
				}
			} while (i > -1);

			return attrColl;
		}

		private string RemoveXMLHeaderTag(string xmlString)
		{
			int index1 = xmlString.IndexOf("<?xml");
			int index2 = xmlString.IndexOf("?>");

			if (index1>-1 && index2>index1)
			{
				int len = index2 + 2;
				xmlString = xmlString.Substring(len);
			}

			return xmlString.Trim();
		}

		/// <summary>
		/// Override of ToString method.
		/// </summary>
		public override string ToString()
		{
			string[] strChilds = new string[ChildNodes.Count];

			for (int i = 0; i < ChildNodes.Count; i++)
			{
				strChilds[i] = ChildNodes[i].ToString();
			}

			return string.Join("\n", strChilds);
		}
	}
}

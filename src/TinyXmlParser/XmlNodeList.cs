using System;
using UnityEngine;

namespace TinyXmlParser
{
	/// <summary>
	/// This class represents a list of XmlNode.
	/// </summary>
	[Serializable]
	public class XmlNodeList : XmlNodeCollection
	{
		/// <summary>
		/// Public constructor
		/// </summary>
		public XmlNodeList()
		{

		}
	}
}

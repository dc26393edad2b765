using System;
using System.Collections.Generic;
using UnityEngine;

namespace TinyXmlParser
{
	/// <summary>
	/// This class represents a list of XmlNode.
	/// </summary>
	[Serializable]
	public class XmlNodeCollection : List<XmlNode>
	{
		/// <summary>
		/// Public constructor
		/// </summary>
		public XmlNodeCollection()
		{

		}
	}
}

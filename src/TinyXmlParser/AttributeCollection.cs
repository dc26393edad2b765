using System;
using System.Collections.Generic;
using UnityEngine;

namespace TinyXmlParser
{
	/// <summary>
	/// This class represents all attributes in an XML node tag.
	/// </summary>
	[Serializable]
	public class AttributeCollection : Dictionary<string, string>
	{
		/// <summary>
		/// Public constructor
		/// </summary>
		public AttributeCollection()
		{

		}
	}
}

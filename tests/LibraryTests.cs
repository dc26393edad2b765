// The MD5 signing and the tiny XML parser, on the documents the game reads (the servers stand-in's replies).
using System;
using System.IO;
using TinyXmlParser;
using Xunit;

public class LibraryTests
{
	// As AppSettings.getMd5Hash and the managers sign: init, update over the chars, md5final, toHexString.
	static string Md5(string s)
	{
		MD5.MD5 md5 = new MD5.MD5();
		md5.init();
		md5.update(s.ToCharArray(), (ulong)s.Length);
		md5.md5final();
		return md5.toHexString();
	}

	static XmlNode Root(string file)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, file)));
		return doc.FirstChild;
	}

	[Fact]
	public void LibraryParts()
	{
		Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", Md5(""));
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5("abc"));

		// The config reply that GarlezoManager.UpdateConfigGarlezo reads.
		XmlNode config = Root("replies/garlezo_config.xml");
		Assert.Equal("GARLEZO", config.Name);
		Assert.Equal("Online", config["TextOnlineNonSubscriberButtonMenu"].InnerText);
	}

	[Fact]
	public void XmlParserKeepsCommentsOutNestedSameNamesApartAndLongDocumentsWhole()
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<!-- reply --><A><A><B>1</B></A><B>2</B></A>");
		XmlNode a = doc.FirstChild;
		Assert.Equal("A", a.Name);
		Assert.Equal(2, a.ChildNodes.Count);
		Assert.Equal("1", a["A"]["B"].InnerText);
		Assert.Equal("2", a["B"].InnerText);

		doc.LoadXml("<L>" + string.Concat(System.Linq.Enumerable.Repeat("<I/>", 1200)) + "</L>");
		Assert.Equal(1200, doc.ChildNodes[1].ChildNodes.Count);
	}
}

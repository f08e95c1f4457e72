using System.Xml;
using Xunit;

public class XmlToolsTests
{
	[Fact]
	public void ReadsAttributesWithTheirDefaults() {
		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<c color=\"FF8000\" n=\"7\"/>");
		xmlTools.currentNode = doc.DocumentElement;
		UnityEngine.Color c = xmlTools.Color("color");
		Assert.Equal(1f, c.r);
		Assert.Equal(128f / 255f, c.g, 4);
		Assert.Equal(0f, c.b);
		Assert.Equal(UnityEngine.Color.white, xmlTools.Color("none"));
		Assert.Equal(7, xmlTools.Int("n"));
		Assert.Equal(0, xmlTools.Int("none"));
		Assert.Equal(-1, xmlTools.IntExt("none"));
	}
}

/*
 * Reads typed attribute values from one shared current node, which callers must set before
 * reading. A missing attribute becomes an empty string, and each typed reader maps that to a
 * default value instead of failing.
 */
using System;
using System.Xml;
using UnityEngine;

public static class xmlTools 
{
	static private XmlNode m_currentNode = null;
	static public XmlNode currentNode
	{
		set { m_currentNode = value; }
		get { return m_currentNode; }
	}

	static public Color Color(string _attr)
	{
		string value = String(_attr);
		if (value == string.Empty)
			return UnityEngine.Color.white;
	
		// Expects at least six hex digits in the order RRGGBB, so FF8000 gives (1, 0.502, 0). A
		// shorter value throws from Substring.
		return new UnityEngine.Color(System.Convert.ToUInt32(value.Substring(0, 2), 16) / 255.0f,
							         System.Convert.ToUInt32(value.Substring(2, 2), 16) / 255.0f,
							         System.Convert.ToUInt32(value.Substring(4, 2), 16) / 255.0f); 
	}

	static public int Int(string _attr)
	{
		string value = String(_attr);
		return value == string.Empty ? 0 : int.Parse(value);
	}

	static public int IntExt(string _attr)
	{
		string value = String(_attr);
		// Unlike Int, a missing attribute gives -1 here, so it can be told apart from an explicit
		// 0.
		return value == string.Empty ? -1 : int.Parse(value);
	}
	
	static public uint UInt(string _attr)
	{
		string value = String(_attr);
		return value == string.Empty ? 0 : uint.Parse(value);
	}
	
	static public float Float(string _attr)
	{
		string value = String(_attr);
		// The files write decimals with a point, whatever the culture.
		return value == string.Empty ? 0.0f : float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
	}
	
	static public string String(string _attr)
	{
		XmlAttribute attr = m_currentNode.Attributes[_attr];
		return attr == null ? string.Empty : attr.Value;
	}
}

/*
 * Builds the card catalogue from the "carta" nodes of the Tienda text asset into a static
 * dictionary keyed by card id. The dictionary is filled on the first read of descriptors, which
 * needs the BBDD pack loaded by then, and getByID turns an unknown id into null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// A card of the catalogue: the "carta" nodes of the Tienda asset of the BBDD pack. image is its
/// text id in table 22; type 2 cards are not for the deck.
/// </summary>
public struct cardDescriptor
{
	public int id;
	public int image;
	public int type;
	public int power;
	public int state;
	public int bitoons;
	public int duddies;
	public int level;

	static private Dictionary<int, cardDescriptor> m_descriptors;

	static public void loadDescriptors()
	{
		m_descriptors = new Dictionary<int, cardDescriptor>();

		TextAsset xmlFile = StreamingDaemon.getPackFile("BBDD").Load("Tienda", typeof(TextAsset)) as TextAsset;
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(System.Text.Encoding.UTF8.GetString(xmlFile.bytes, 0, xmlFile.bytes.Length).Trim());

		foreach (XmlNode xn in doc.GetElementsByTagName("carta"))
		{
			// A node with a bad field or an already used id is logged and skipped, and the other
			// cards still load.
			try
			{
				xmlTools.currentNode = xn;
				cardDescriptor desc = new cardDescriptor();
				desc.id			= xmlTools.Int("id");
				desc.image		= xmlTools.Int("imagen");
				desc.type		= xmlTools.Int("tipo");
				desc.power		= xmlTools.Int("poder");
				desc.state		= xmlTools.Int("estado");
				// The price is read as a float and cut to an int, so 12.9 becomes 12.
				desc.bitoons	= (int)xmlTools.Float("precio");
				desc.duddies	= xmlTools.Int("puntos");
				desc.level		= xmlTools.Int("nivel");
				m_descriptors.Add(desc.id, desc);
			}
			catch (System.Exception exc)
			{
				MyDebug.LogError("Error al leer el fichero de cartas " + exc);
			}
		}
	}

	static public Dictionary<int, cardDescriptor> descriptors
	{
		get
		{
			if (m_descriptors == null)
				loadDescriptors();
			return m_descriptors;
		}
	}

	static public cardDescriptor? getByID(int _id)
	{
		if (descriptors.ContainsKey(_id))
			return descriptors[_id];
		return null;
	}
}

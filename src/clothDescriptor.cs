/*
 * Loads the cloth catalogue lazily: the first read of descriptors parses the XML and keys each
 * descriptor by id. getByID returns a copy of the struct, or null when the id is unknown. Every
 * node is read through xmlTools' shared currentNode, so the fields must be read right after it is
 * set. A node that fails to parse is logged and skipped, and the remaining nodes still load.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// A cloth of the catalogue (type 0 tattoo, 1 shoes, 2 wristband, 3 armband): the "ropa" nodes of
/// the Tienda asset of the BBDD pack. Modifier i comes from propiedad_i, modificador_i and valor_i
/// (i = 1..4); usos_dias missing means no duration (-1).
/// </summary>
public struct clothDescriptor
{
	public struct Modifier
	{
		public int property;
		public int modifier;
		public int value;
	}

	public int id;
	public int level;
	public int type;
	public int state;
	public int bitoons;
	public int duddies;
	public int usosDias;
	public int model;
	public int texture;
	public Modifier[] modifiers;

	static private Dictionary<int, clothDescriptor> m_descriptors;

	static public void loadDescriptors()
	{
		m_descriptors = new Dictionary<int, clothDescriptor>();

		TextAsset xmlFile = StreamingDaemon.getPackFile("BBDD").Load("Tienda", typeof(TextAsset)) as TextAsset;
		XmlDocument doc = new XmlDocument();
		// Decodes the asset bytes as UTF-8 and trims surrounding whitespace before parsing.
		doc.LoadXml(System.Text.Encoding.UTF8.GetString(xmlFile.bytes, 0, xmlFile.bytes.Length).Trim());

		foreach (XmlNode xn in doc.GetElementsByTagName("ropa"))
		{
			try
			{
				xmlTools.currentNode = xn;
				clothDescriptor desc = new clothDescriptor();
				desc.id			= xmlTools.Int("id");
				desc.level		= xmlTools.Int("nivel");
				desc.type		= xmlTools.Int("tipo");
				desc.state		= xmlTools.Int("estado");
				// The price is read as a float and truncated, so 12.9 becomes 12 bitoons.
				desc.bitoons	= (int)xmlTools.Float("precio");
				desc.duddies	= xmlTools.Int("puntos");
				desc.usosDias	= xmlTools.IntExt("usos_dias");
				desc.model		= xmlTools.Int("modelo");
				desc.texture	= xmlTools.Int("textura");
				// Every cloth gets four modifier slots, filled from the suffixes 1 to 4.
				desc.modifiers	= new Modifier[4];
				for (int i = 0; i < 4; i++)
				{
					desc.modifiers[i].property	= xmlTools.Int("propiedad_" + (i + 1));
					desc.modifiers[i].modifier	= xmlTools.Int("modificador_" + (i + 1));
					desc.modifiers[i].value		= xmlTools.Int("valor_" + (i + 1));
				}
				// If an id repeats, Add throws and the catch logs it, so the first node with that
				// id is kept.
				m_descriptors.Add(desc.id, desc);
			}
			catch (System.Exception exc)
			{
				MyDebug.LogError("Error al leer el fichero de ropa " + exc);
			}
		}
	}

	static public Dictionary<int, clothDescriptor> descriptors
	{
		get
		{
			// Only the first access loads; calling loadDescriptors again rebuilds the dictionary
			// from scratch.
			if (m_descriptors == null)
				loadDescriptors();
			return m_descriptors;
		}
	}

	static public clothDescriptor? getByID(int _id)
	{
		if (descriptors.ContainsKey(_id))
			return descriptors[_id];
		return null;
	}
}

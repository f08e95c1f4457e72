/*
 * Loads talents lazily from the same XML as the other catalogues: the first read of descriptors
 * parses each talento node's id and tipo. getByID returns null for an unknown id. A node that
 * fails to parse, or that repeats an id, is logged and skipped, keeping the first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// A talent: the "talento" nodes of the Tienda asset of the BBDD pack.
/// </summary>
public struct talentDescriptor
{
	public int id;
	public int tipo;

	static private Dictionary<int, talentDescriptor> m_descriptors;

	static public void loadDescriptors()
	{
		m_descriptors = new Dictionary<int, talentDescriptor>();

		TextAsset xmlFile = StreamingDaemon.getPackFile("BBDD").Load("Tienda", typeof(TextAsset)) as TextAsset;
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(System.Text.Encoding.UTF8.GetString(xmlFile.bytes, 0, xmlFile.bytes.Length).Trim());

		foreach (XmlNode xn in doc.GetElementsByTagName("talento"))
		{
			try
			{
				xmlTools.currentNode = xn;
				talentDescriptor desc = new talentDescriptor();
				desc.id		= xmlTools.Int("id");
				desc.tipo	= xmlTools.Int("tipo");
				m_descriptors.Add(desc.id, desc);
			}
			catch (System.Exception exc)
			{
				MyDebug.LogError("Error al leer el fichero de talentos " + exc);
			}
		}
	}

	static public Dictionary<int, talentDescriptor> descriptors
	{
		get
		{
			// Only the first access loads the catalogue.
			if (m_descriptors == null)
				loadDescriptors();
			return m_descriptors;
		}
	}

	static public talentDescriptor? getByID(int _id)
	{
		if (descriptors.ContainsKey(_id))
			return descriptors[_id];
		return null;
	}
}

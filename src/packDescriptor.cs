/*
 * Builds a lazily loaded table of pack descriptors from the sobre elements of the shop XML in the
 * BBDD pack, keyed by id. A failing element is logged and skipped. The descriptors property
 * triggers the load on first access, and getByID returns null for an id that is not present.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Xml;

public struct packDescriptor
{
	public	int id;
	public	int category;
	public	int state;
	public	int bitoons;
	public	int duddies;
	public	int level;
	
	/// <summary>
	///  Load desde disco la lista de idPack de la base
	/// </summary>
	static private Dictionary<int, packDescriptor> m_descriptors;
	static public void loadDescriptors()
	{
		// Start:
		float startTime = Time.realtimeSinceStartup;
		m_descriptors = new Dictionary<int, packDescriptor>();

		TextAsset xmlFile = StreamingDaemon.getPackFile("BBDD").Load("Tienda", typeof(TextAsset)) as TextAsset;

		XmlDocument doc = new XmlDocument();
		string docData = System.Text.Encoding.UTF8.GetString(xmlFile.bytes, 0, xmlFile.bytes.Length).Trim();
		doc.LoadXml(docData);

		XmlNodeList   xnl;
		{
			// Packs Base
			xnl = doc.GetElementsByTagName("sobre");
			foreach(XmlNode xn in xnl)
			{
				try
				{
					xmlTools.currentNode = xn;

					packDescriptor desc;
					{
						desc = new packDescriptor();
						desc.id			= xmlTools.Int("id");
						// Categories are stored relative to 5500: categoria_id 5503 becomes 3, and
						// a missing attribute becomes -5500.
						desc.category	= xmlTools.Int("categoria_id") - 5500;
						desc.state		= xmlTools.Int("estado");
						// The float price is truncated toward zero, so 9.99 becomes 9.
						desc.bitoons	= (int) xmlTools.Float("precio");
						desc.duddies	= xmlTools.Int("puntos");
						desc.level		= xmlTools.Int("nivel");
					}

					m_descriptors.Add(desc.id, desc);
				}
				catch (System.Exception exc)
				{
					MyDebug.LogError("Error al leer el fichero de packs " + exc);
				}
			}
		}

		MyDebug.Log("Tiempo empleado en la carga de packs:" + (Time.realtimeSinceStartup - startTime));
	}
	
	static public Dictionary<int, packDescriptor> descriptors
	{
		get
		{
			if(m_descriptors == null)
				loadDescriptors();
			return m_descriptors;
		}
	}
	
	static public packDescriptor? getByID(int _id)
	{
		if(descriptors.ContainsKey(_id))
			return descriptors[_id];
		return null;
	}
}

/*
 * Builds a lazily loaded table of gashaball descriptors from the shop XML in the BBDD pack. A
 * first pass turns each gashaball element into a descriptor keyed by id. A second pass attaches
 * gashaballitem elements to their parent by filling its eight-slot idObjects array. Reads go
 * through xmlTools, whose shared current node is set before each element.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Xml;

public struct gashaDescriptor
{
	public	int		id;
	public	int		category;
	public	int		state;
	public	string	name;
	public	int		bitoons;
	public	int		duddies;
	public	int		level;
	public	int[]	idObjects;
	
	/// <summary>
	///  Load desde disco la lista de idPack de la base
	/// </summary>
	static private Dictionary<int, gashaDescriptor> m_descriptors;
	static public void loadDescriptors()
	{
		// Start:
		float startTime = Time.realtimeSinceStartup;
		m_descriptors = new Dictionary<int, gashaDescriptor>();

		TextAsset xmlFile = StreamingDaemon.getPackFile("BBDD").Load("Tienda", typeof(TextAsset)) as TextAsset;

		XmlDocument doc = new XmlDocument();
		string docData = System.Text.Encoding.UTF8.GetString(xmlFile.bytes, 0, xmlFile.bytes.Length).Trim();
		doc.LoadXml(docData);

		XmlNodeList   xnl;
		{
			// GashaBall Base
			xnl = doc.GetElementsByTagName("gashaball");
			foreach(XmlNode xn in xnl)
			{
				// A bad attribute or a duplicate id causes only this element to be logged and
				// skipped.
				try
				{
					xmlTools.currentNode = xn;

					gashaDescriptor desc;
					{
						desc = new gashaDescriptor();
						desc.id			= xmlTools.Int("id");
						desc.category	= xmlTools.Int("categoria_id");
						desc.state		= xmlTools.Int("estado");
						desc.name		= xmlTools.String("nombre");
						desc.bitoons	= (int) xmlTools.Float("precio");
						desc.duddies	= xmlTools.Int("puntos");
						desc.level		= xmlTools.Int("nivel");
						// All slots start at zero, which marks a slot as free for the item pass
						// below.
						desc.idObjects	= new int[8];
					}

					m_descriptors.Add(desc.id, desc);
				}
				catch (System.Exception exc)
				{
					MyDebug.LogError("Error al leer el fichero de packs " + exc);
				}
			}

			// GashaBall Items
			xnl = doc.GetElementsByTagName("gashaballitem");
			foreach(XmlNode xn in xnl)
			{
				xmlTools.currentNode = xn;
				// There is no try here, so an unknown gashaball_id throws KeyNotFoundException out
				// of the load. The dictionary is already set, so this call does not start another
				// load.
				gashaDescriptor desc = descriptors[xmlTools.Int("gashaball_id")];
				// The struct copy shares this array with the stored entry, so writes here reach
				// the dictionary.
				int [] idObjects = desc.idObjects;
				for(int i = 0; i < 8; ++i)
				{
					// Fills the first free slot. A ninth item is dropped, and an item_id of 0
					// leaves the slot free for the next item.
					if(idObjects[i] == 0)
					{
						idObjects[i] = xmlTools.Int("item_id");
						break;
					}
				}
			}
		}

		MyDebug.Log("Tiempo empleado en la carga de packs:" + (Time.realtimeSinceStartup - startTime));
	}
	
	static public Dictionary<int, gashaDescriptor> descriptors
	{
		get
		{
			if(m_descriptors == null)
				loadDescriptors();
			return m_descriptors;
		}
	}
	
	static public gashaDescriptor? getByID(int _id)
	{
		if(descriptors.ContainsKey(_id))
			return descriptors[_id];
		return null;
	}
}

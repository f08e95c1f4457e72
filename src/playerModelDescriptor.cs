/*
 * Loads the shop's player catalogue lazily: the first read of descriptors parses every jugador
 * node into a playerModelDescriptor keyed by id. getByID returns a copy, or null for an unknown
 * id. Nodes are read through xmlTools' shared currentNode. A node that fails to parse, or that
 * repeats an id, is logged and skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// A player of the shop's catalogue: the "jugador" nodes of the Tienda asset of the BBDD pack.
/// valores holds the 15 abilities separated by commas.
/// </summary>
public struct playerModelDescriptor
{
	public int id;
	public int school;
	public int state;
	public int position;
	public int level;
	public int initLevel;
	public int bitoons;
	public int duddies;
	public string name;
	public string nick;
	public string surname;
	public string model;
	public int[] values;

	static private Dictionary<int, playerModelDescriptor> m_descriptors;

	static public void loadDescriptors()
	{
		m_descriptors = new Dictionary<int, playerModelDescriptor>();

		TextAsset xmlFile = StreamingDaemon.getPackFile("BBDD").Load("Tienda", typeof(TextAsset)) as TextAsset;
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(System.Text.Encoding.UTF8.GetString(xmlFile.bytes, 0, xmlFile.bytes.Length).Trim());

		foreach (XmlNode xn in doc.GetElementsByTagName("jugador"))
		{
			try
			{
				xmlTools.currentNode = xn;
				playerModelDescriptor desc = new playerModelDescriptor();
				desc.id			= xmlTools.Int("id");
				desc.school		= xmlTools.Int("escuela");
				desc.state		= xmlTools.Int("estado");
				desc.position	= xmlTools.Int("posicion");
				desc.level		= xmlTools.Int("nivel");
				desc.initLevel	= xmlTools.Int("nivel_inicial");
				// The price is read as a float and truncated, as in the cloth catalogue.
				desc.bitoons	= (int)xmlTools.Float("precio");
				desc.duddies	= xmlTools.Int("puntos");
				desc.name		= xmlTools.String("nombre");
				desc.nick		= xmlTools.String("nick");
				desc.surname	= xmlTools.String("apellido");
				desc.model		= xmlTools.String("modelo");
				// Always 15 slots: missing values stay 0 and any past the fifteenth are ignored.
				desc.values		= new int[15];
				string[] vals	= xmlTools.String("valores").Split(',');
				for (int i = 0; i < vals.Length && i < 15; i++)
					desc.values[i] = int.Parse(vals[i]);
				// If an id repeats, Add throws and the first node with that id is kept.
				m_descriptors.Add(desc.id, desc);
			}
			catch (System.Exception exc)
			{
				MyDebug.LogError("Error al leer el fichero de jugadores " + exc);
			}
		}
	}

	static public Dictionary<int, playerModelDescriptor> descriptors
	{
		get
		{
			// Only the first access loads the catalogue.
			if (m_descriptors == null)
				loadDescriptors();
			return m_descriptors;
		}
	}

	static public playerModelDescriptor? getByID(int _id)
	{
		if (descriptors.ContainsKey(_id))
			return descriptors[_id];
		return null;
	}
}

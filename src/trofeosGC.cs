using UnityEngine;
using System.Xml;

/// <summary>
/// Trophy cabinet window. Own weekly trophies go in "mcTrofeos", special tournament trophies in
/// "mcOtrosTrofeos"; both are filled from the same cached palmares XML.
/// </summary>
public class trofeosGC : newSprite
{
	newObject3DGC	m_mainTroph = null;
	/// <summary>
	/// Static, so the palmares survives reopening the window and is fetched from the server only
	/// while it is still empty or another team's (m_palmaresTeam).
	/// </summary>
	public static string m_palmares = string.Empty;
	static uint m_palmaresTeam;
	
	public void onFrame0()
	{
		mainGC.showedWindow = this;
		mainGC.showLoading = true;

		// Hide module of no tropphies
		getChildByName("mcNoTrofeo").visible = false;

		// Set module to initial state
		getChildByName("moduloPestanias").gotoAndStop(0);

		// Show own trophies
		trofeos();

		// getPalmares needs the "Trophies" pack before it can instantiate models, so when the pack
		// is absent it runs from the pack's load callback. It runs after trofeos(), which hides the
		// slots that showData fills, as showData runs at once when the palmares is cached.
		if (StreamingDaemon.getPackFile("Trophies") == null)
		{
			// Bundle not loaded, load it
			StreamingPack sp = new StreamingPack("Trophies", delegate(object _userData) // onLoadEvent
			{
				// Get tournaments id's
    			getPalmares();
			});
			sp.addPackFile("Trophies");
			sp.close();
		}
		else
		{
			// Already loaded bundle
			getPalmares();
		}

		// Attach unload handler
		onUnload = delegate(newCharacter _this)
		{
			// Runs on every unload, whether this window loaded the pack or found it already
			// loaded.
			StreamingDaemon.Unload(StreamingDaemon.getPackFile("Trophies"));
		};
	}

    void trofeos()
    {
		// Get current user ingame to take weekly tournament dates
		chatUserInfo cui = chatGC.getUserByID(Stats.userID);

		// Set weekly tournament info
		newCharacter mcTrofeos = getChildByName("mcTrofeos");
		
		if (cui != null)
		{
			// Get this week dates
			System.DateTime dtDate = System.DateTime.Now;

			// DayOfWeek counts Sunday as 0, so this remaps the week to start on Monday: Monday
			// becomes 0 and Sunday becomes 6.
			int iDayOfWeek = (int)dtDate.DayOfWeek;
			if (iDayOfWeek == 0) // Sunday
				iDayOfWeek = 6; // Saturday as 6 end of week
			else
				iDayOfWeek--; // Decrease one day to get monday as the first day of the week

			// Steps back to this week's Monday. For example, on Thursday the 14th the value is 3,
			// which gives Monday the 11th.
			dtDate = dtDate.AddDays(-iDayOfWeek);

			int iDayStart = dtDate.Day;
			// Only the day of the month is kept, so a week that crosses into a new month shows its
			// Sunday as, say, 3.
			int iDayEnd = dtDate.AddDays(6).Day;

			// Fix error into campaign
			if (cui.weeklyTourney > 11)
			{
				// Any tourney id above 11 is reset, so the weekly block then takes the "not
				// participating" branch.
				cui.weeklyTourney = 0;
				cui.division = 0;
				cui.posicion = 0;
			}

			// Participating into weekly tournament
			if (cui.weeklyTourney != 0)
			{
				mcTrofeos.getChildByName("txtNombreWeekly").text = Utils.getWeeklyByID(cui.weeklyTourney);
				mcTrofeos.getChildByName("txtGrupoWeekly").text = string.Format(newLocalization.getTextByID(10138), cui.division);
				mcTrofeos.getChildByName("txtPosicionWeekly").text = cui.posicion.ToString("00");
				mcTrofeos.getChildByName("txtFinWeekly").text = string.Format(newLocalization.getTextByID(10136), iDayEnd);
			}
			else
			{
				// Tourney id 0 still goes through getWeeklyByID, so whatever that function returns
				// for 0 becomes the name shown.
				mcTrofeos.getChildByName("txtNombreWeekly").text = Utils.getWeeklyByID(cui.weeklyTourney);
				mcTrofeos.getChildByName("txtGrupoWeekly").text = string.Format(newLocalization.getTextByID(10138), "--");
				mcTrofeos.getChildByName("txtPosicionWeekly").text = "--";
				mcTrofeos.getChildByName("txtFinWeekly").text = string.Format(newLocalization.getTextByID(10136), "--");
			}
		}

		// Set controls
		getChildByName("moduloPestanias.botTab1").onRelease = delegate(newCharacter _this) // Others tab
		{
			getChildByName("moduloPestanias").gotoAndStop(1);
			otrosTrofeos();
			showData("mcOtrosTrofeos");
		};

		// This switches to the own tab, hiding the other tab's panel. The twelve slots below are
		// hidden, and showData fills them in later.
		getChildByName("mcOtrosTrofeos").visible = false;

		mcTrofeos.visible = true;

		newCharacter mcGranTrofeo = mcTrofeos.getChildByName("mcGranTrofeo");
		// Update rotates m_mainTroph, so this retargets the rotation to the tab that is showing.
		m_mainTroph = mcGranTrofeo.getChildByName("mcImagen") as newObject3DGC;

		mcGranTrofeo.getChildByName("mcCantidad").visible = false;
		mcGranTrofeo.visible = false;

		newCharacter chr = mcTrofeos.getChildByName("contenedor");
		for (int i = 0; i < 12; i++)
		{
			chr.getChildByName("mcTrofeo" + i).visible = false;
			chr.getChildByName("botTrofeo" + i).visible = false;
		}
    }

    public void otrosTrofeos()
    {
		// Set controls
		getChildByName("moduloPestanias.botTab0").onRelease = delegate(newCharacter _this) // Own tab
		{
			getChildByName("moduloPestanias").gotoAndStop(0);
			trofeos();
			showData("mcTrofeos");
		};

		getChildByName("mcOtrosTrofeos").visible = true;
		getChildByName("mcTrofeos").visible = false;
		
		newCharacter mcGranTrofeo = getChildByName("mcOtrosTrofeos.mcGranTrofeo");
		m_mainTroph = mcGranTrofeo.getChildByName("mcImagen") as newObject3DGC;
		mcGranTrofeo.visible = false;

		newCharacter chr = getChildByName("mcOtrosTrofeos.contenedor");
		// The special tab has only 10 slots, while the own tab has 12.
		for (int i = 0; i < 10; i++)
		{
			chr.getChildByName("mcTrofeo" + i).visible = false;
			chr.getChildByName("botTrofeo" + i).visible = false;
		}

    }
	
	void getPalmares()
	{
		// An empty cache means no data yet. If the request fails, the loading spinner is hidden
		// and nothing else happens, so the next open retries.
		if (m_palmares == string.Empty || m_palmaresTeam != Stats.currentTeam.id)
		{
			// Not loaded data, request it to server
			newWSDaemon.callWS("/publicWS/consultar_palmares.jsp",(string _res) => // onDataEvent
			{
				// Store retrieved data
				m_palmares = _res;
				m_palmaresTeam = Stats.currentTeam.id;
				
				showData("mcTrofeos");
			},
			(int _cod,string _msg) => // onErrorEvent
			{
				mainGC.showLoading = false;
			},
			new string[]{ "equipo_id", Stats.currentTeam.id.ToString() });
		}
		else
		{
			showData("mcTrofeos");
		}
	}

	void Update()
	{
		if (m_mainTroph != null && m_mainTroph.gameObject3d != null)
		{
			// Rotate main trophie
			m_mainTroph.gameObject3d.transform.Rotate(0.0f, 0.0f, 22.5f * Time.deltaTime);
		}
	}

    void showData(string _contenedor)
    {
		mainGC.showLoading = false;

		// Load into xml
		XmlDocument xd = new XmlDocument();
		xd.XmlResolver = null;
		// Trim drops whitespace around the server response, which LoadXml would otherwise reject
		// before the root element. The resolver is set to null above so external entities are not
		// fetched.
		xd.LoadXml(m_palmares.Trim());
		
		XmlNodeList nodeList = xd.GetElementsByTagName("torneo");
		int i = 0;

		getChildByName("mcNoTrofeo").visible = true;
		// The panel starts hidden with the "no trophies" notice shown, and is revealed only once a
		// matching tournament is placed.
		getChildByName(_contenedor).visible = false;
		
		foreach (XmlNode node in nodeList)
		{
		  xmlTools.currentNode = node;
		  
		  int torneoID = xmlTools.Int("id");
		  int cantidad = xmlTools.Int("cuantos");
		  string nombre = xmlTools.String("nombre").ToUpper();
		  int copa = xmlTools.Int("trofeo");

		  // A trofeo value of 0 means no trophy of its own, so the tournament id picks the "T"
		  // model instead.
		  if (copa == 0)
		  {
		  	// No specific trophy, use the tournament one
		  	copa = torneoID;
		  }

		  // Tournaments below 50 are for weekly tournaments
		  // ...and remaining they are for special tournaments
		  if (_contenedor == "mcTrofeos" && torneoID < 50)
		  {
		  	getChildByName("mcNoTrofeo").visible = false;
			getChildByName(_contenedor).visible = true;
		  	ponTrofeo(i++, copa, Utils.getWeeklyByID(torneoID), cantidad, _contenedor);
		  }
		  else if (_contenedor == "mcOtrosTrofeos" && torneoID >= 50)
		  {
		  	getChildByName("mcNoTrofeo").visible = false;
			getChildByName(_contenedor).visible = true;
		  	ponTrofeo(i++, copa, nombre, cantidad, _contenedor);
		  }

		}

		if (i > 0)
		{
			// Choice main trophie
			newCharacter chr = getChildByName( _contenedor +  ".contenedor.botTrofeo0");
			// Selects the first trophy as the big one by calling its click handler directly.
			chr.onRelease(chr);
		}

	}

    void ponTrofeo( int _idx, int _copa, string _nombre, int _cant, string _capa)
    {
    	// Create invisible button for check interactivity for every trophie
    	newCharacter chr = getChildByName( _capa +  ".contenedor.botTrofeo" + _idx);
    	// Each slot button carries its trophy data, which the click handler compares and displays.
    	chr.userValue = new defTrofeo() { copa = _copa, nombre = _nombre, cantidad = _cant };
    	chr.visible = true;
    	chr.onRelease = delegate(newCharacter _this)
    	{
    		if (_this.userValue == null)
    		{
				// It's a semi-dummy boton for creating the trophies
    			return;
    		}

    		// The comparison is by reference, so clicking the trophy already shown does nothing. A
    		// repeat showData creates new defTrofeo objects, so the model is instantiated again.
    		if (m_mainTroph.userValue != _this.userValue)
    		{
    			// Store new natural trophie, retrieve it
    			m_mainTroph.userValue = _this.userValue;
    			m_mainTroph.gameObject3d = Instantiate( StreamingDaemon.getPackFile("Trophies").Load("T" + (_this.userValue as defTrofeo).copa, typeof(GameObject)) ) as GameObject;
    			m_mainTroph.transform.localRotation = Quaternion.Euler(293, 180, 0);
    			// The z scale is slightly above x and y, the same pattern as the slot models
    			// below.
    			m_mainTroph.transform.localScale = new Vector3(300, 300, 300.1f);

				// Fill the main trophie data
				newCharacter chr_aux = getChildByName( _capa + ".mcGranTrofeo");
				chr_aux.visible = true;
				chr_aux.getChildByName("txtNombreTrofeo").text = (_this.userValue as defTrofeo).nombre;

				// The big trophy's own count box, hidden in trofeos(); the other tab's has none.
				chr_aux = chr_aux.getChildByName("mcCantidad");
				if (chr_aux != null)
				{
					chr_aux.visible = true;
					chr_aux.getChildByName("txtCantidad").text = (_this.userValue as defTrofeo).cantidad.ToString("00");
				}
			}
    	};

    	// Look for specific trophie to check amount and name, fill data
    	chr = getChildByName( _capa +  ".contenedor.mcTrofeo" + _idx);
    	chr.visible = true;

    	newObject3DGC m3d = chr.getChildByName("mcImagen") as newObject3DGC;

    	// Models load from the "Trophies" pack as "T" plus the trophy id, so that pack must be
    	// loaded before this runs.
    	m3d.gameObject3d = Instantiate( StreamingDaemon.getPackFile("Trophies").Load("T" + _copa, typeof(GameObject)) ) as GameObject;
    	m3d.transform.localRotation = Quaternion.Euler(293, 180, 0);
		m3d.transform.localScale = new Vector3(130, 130, 130.1f);

    	newCharacter txtNombreTrofeo = chr.getChildByName("txtNombreTrofeo");
    	if (txtNombreTrofeo != null)
    	{
    		txtNombreTrofeo.text = _nombre;
		}

    	newCharacter txtCantidad = chr.getChildByName("txtCantidad");
    	if (txtCantidad != null)
    	{
    		txtCantidad.text = _cant.ToString("00");
    	}

    }

    private class defTrofeo
    {
    	public int copa;
    	public string nombre;
    	public int cantidad;
    }
}

using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Application = UnityEngine.Application;

public class Stats
{
    public static teamDescriptor currentTeam = null;

    //
    // Constants
    //
    public const bool   usarCaducidad   = false;        // Para no tener en cuenta la caducidad de los objetos en pruebas ;-)
    public const int	idJuego         = 1;
    public const int    version         = 4000;
    public const int    maxLevel        = 30;
    public const bool   beta            = true;

    public const bool   unloadUnusedAssets = false;     // Working (beta) for allow load the basket again in a quick Instantiation
    public const bool   useLocalText    = false;

    public const string buildDate       = "120201G";

    public const float  sellPercent     = 0.1f;
    public const char   passChar        = '\u25AA';

    public const int    maxChatLines    = 20;
    public const int    maxHistoryLines = 60;

    public const float  xDorsal         = 120;
    public const float  maxLatency      = 0.25f;

    //
    // Audio level
    //
    static public float sfxVolumen      = 1f;
    static public float msxVolumen      = 1f;
   
    //
    // Preferences
    // 
    static public int   gfxQuality      = 1;
    static public int   gfxWidth        = 1024;
    static public int   gfxHeight       = 768;
    static public bool  chatOn          = true;
    static public bool  shakeOn         = true;
    static public bool  systemMessages  = false;
    static public bool  gfxFullScreen   = false;
    static public bool  useAnalitycs    = true;

    //
    // Server Connection
    //
    static public bool  wrapMode        = true;
    static public bool  forceLight      = false;
    static public int   portForced      = -1;

    //
	// TimeStamp of the session
	//
	public const float	checkSessionTime	= 20 * 60.0f;	// Cuantos segundos habrá entre cada comprobación

	static public float startBreakTime	= 0.0f;
	static public float lengthBreakTime	= 0.0f;

	//
	// This is our '0' date. It's the date on which all = servers start at
	//
	static public DateTime emptyDate = DateTime.Parse("1970-01-01 00:00:00.0");

    //
    // Timescale and Gravity for Basket
    //
    public const float timeScale = 0.9f;

    public const int targetFrameRate = 30;
    public const float gravity = 13.81f;

	//
	// TIME OUTS
	//
	public const int timeOuts = 2;

	//
    // Tiempos de exito / fallo en el split
    //
    public const float timeToUnlockBall = 3.0f;
		
	//
	// The maximum amount of players allowed 1vs1 and 5vs5
	//

	public const int maxPlayers = 15; 
	public const int maxFaltas = 3; /** A TENER EN CUENTA, ya que con minutos -1 falta :S */

    // Tiempos en fasas del juego.
    public const float breakTime = 60.0f;
    public const float timeoutTime = 30.0f;

    //
    // URLS
    //
    static public string baseURL = "192.168.1.13:8080/GAME";
    static public string mediaURL = "media.gameserver.example:80";


	static public string basketdudesExitURL		= "salir";
	static public string comprarBitoonsURL		= "recargar";
    static public string partidosURL            = "partidos";

    static public string URLLobby = "192.168.1.13:8901";
    static public string URLGame = "192.168.1.13:8901";

    // Caracter para incluir listas vacias en arrayString
    public const char LFChar = (char)0x01;
	
	//
	// The current users cms matchID being played
	//
	static public uint matchID			= 1;
	static public uint teamID			= 78;
	static public uint userID			= 78;

	static public string user=string.Empty;
	static public string pass=string.Empty;

    static public string keyMode        = "en-US";

    // 4 letras --> US | en
    // 2 letras --> es | va
    //    
	static public string culture        = "es-ES";

    static public string zone           = "34";
		
	// 
	// Manager Face
	//
	static public Texture2D manager						= null;
	
	static public bool logged = false;

        static public Texture2D logoType=null;

	//
	// PVP Mode, or PVE Mode (Player versus CPU)
	//
	static public Mode		gameMode		= Mode.none;
	
	static public bool		quickReturn					= false;

    //
    // USER STATS
    //
    static public int effectivePossessionTime = 14000; // ms of effective possesion time
    static public int forceShotTimeThreshold = 3500;  // A pesar de que nos quedan creditos, si tenemos menos es necesario el tiro final

    static public int numberFaultsPerPlayer = 3; // Number of chances of a player to get a "flagrant fault"
	

    #region Read & Write Config File & Preferences

    static public System.Collections.Hashtable  loginInfo = null;
	static public TimeSpan					difTime=new TimeSpan(0,0,0);
	
	#region Read & Write File
	static public 	bool					useConsole					= false;
	static public 	bool					useLogFile					= false;
	static public void readConfigFile()
	{
        // When config2.ini exists it turns on the console toggle and the log file, then lets its
        // lines overwrite public static fields of Stats, so it must run before anything reads
        // those fields.
        if (File.Exists(Application.dataPath + "/Data/config2.ini"))
        {
			useConsole = true;
			useLogFile = true;
            processLines(File.ReadAllLines(Application.dataPath + "/Data/config2.ini"));

        }

        // These two log lines run whether or not the file exists, so the log always shows the URLs
        // in effect.
        MyDebug.Log(">>> Stats.baseURL " + baseURL);
        MyDebug.Log(">>> Stats.mediaURL " + mediaURL);
	}
		
	/// <summary>
	/// Loads saved preferences; every key that is missing falls back to the same default as its
	/// field initializer, except systemMessages, which defaults to true here.
	/// </summary>
	static public void readStats()
	{
		CInput.loadKeys();
		if(PlayerPrefs.HasKey("MSGSystem")	)
		{
			systemMessages=PlayerPrefs.GetInt("MSGSystem")==1?true:false;
		}
		else
		{
			systemMessages=true;
		}
		if(PlayerPrefs.HasKey("SFXVolume")	)
		{
			sfxVolumen=PlayerPrefs.GetFloat("SFXVolume");
		}
		else
		{
			sfxVolumen=1f;
		}
        if (PlayerPrefs.HasKey("MSXVolume"))
        {
            msxVolumen = PlayerPrefs.GetFloat("MSXVolume");
        }
        else
        {
            msxVolumen = 1f;
        }

		if(PlayerPrefs.HasKey("resQuality")	)
		{
			gfxQuality=PlayerPrefs.GetInt("resQuality");
		}
		else
		{
			gfxQuality=1;
		}
		if(PlayerPrefs.HasKey("resWidth")	)
		{
			gfxWidth=PlayerPrefs.GetInt("resWidth");
		}
		else
		{
			gfxWidth=1024;
		}
		if(PlayerPrefs.HasKey("resHeight")	)
		{
			gfxHeight=PlayerPrefs.GetInt("resHeight");
		}
		else
		{
			gfxHeight=768;
		}
		if(PlayerPrefs.HasKey("resFullScreen")	)
		{
			gfxFullScreen=PlayerPrefs.GetInt("resFullScreen")==1;
		}
		else
		{
			gfxFullScreen=false;
		}
		if(PlayerPrefs.HasKey("chatOn")	)
		{
			chatOn=PlayerPrefs.GetInt("chatOn")==1;
		}
		else
		{
			chatOn=true;
		}
		
		if(PlayerPrefs.HasKey("Lenguaje")	)
		{
			culture=PlayerPrefs.GetString("Lenguaje");
		}
		else
		{
			culture="en-US";
		}
		// A two-letter culture is only kept from older saves: "EN" becomes en-US and any other
		// two-letter value becomes es-ES. The comparison is case-sensitive, so "en" also maps to
		// es-ES.
		if(culture.Length==2)
        {
			if(culture=="EN")
            {
				culture="en-US";
			}
            else
            {
				culture="es-ES";
			}
		}
	}


	/// <summary>
	/// Each line has the form name=value. Lines of two characters or fewer and lines starting with
	/// "//" are skipped. Only public static string and int fields are set, and any other field type
	/// is ignored without a message.
	/// </summary>
	static public void processLines(string[] _lines)
	{
		for(int a=0;a<_lines.Length;a++)
		{
			string line=_lines[a].Trim();
			if(line.Length >2)
            {
				if(line[0]=='/')
                {
					if(line[1]=='/')//Primer caracter comentario
                    {
						continue;
					}
				}

                // A value that itself contains '=' splits into more than two parts, so that line
                // is dropped without a message.
                string[] values=line.Split("=".ToCharArray());
                if(values.Length==2)
                {
                   
                    FieldInfo fi= typeof(Stats).GetField(values[0].Trim(), BindingFlags.Static | BindingFlags.Public);
                    if(fi!=null)
                    {
                        if(fi.FieldType == typeof(string))
                        {
                            fi.SetValue(null,values[1].Trim());
                        }
                        else if(fi.FieldType == typeof(int))
                        {
                            // int.Parse throws on a value that is not an integer, which stops the
                            // loop, so later lines are not applied.
                            fi.SetValue(null,int.Parse(values[1].Trim()));
                        }
                    }
                    else
                    {
                        MyDebug.Log("Intenta cambiar el campo "+values[0]+ " pero no existe");
                    }
                }
            }
        }
    }

	/// <summary>
	/// Saves the same keys readStats reads, except MSGSystem, which is never written, so
	/// systemMessages always reloads as its default.
	/// </summary>
	static public void saveStats()
	{
		CInput.saveKeys();
		PlayerPrefs.SetFloat("SFXVolume",sfxVolumen);
        PlayerPrefs.SetFloat("MSXVolume", msxVolumen);
		PlayerPrefs.SetInt("resQuality",gfxQuality);
		PlayerPrefs.SetInt("resWidth",gfxWidth);
		PlayerPrefs.SetInt("resHeight",gfxHeight);
		PlayerPrefs.SetInt("resFullScreen",gfxFullScreen?1:0);
		PlayerPrefs.SetInt("chatOn",chatOn?1:0);
		PlayerPrefs.SetString("Lenguaje",culture);
		
	}
	#endregion

    #endregion Read & Write Preferences


    /// <summary>
    /// Starting at -5 with a 5 s gap lets the first report go through as soon as the game starts.
    /// </summary>
    public static float m_lastCall = -5.0f;
    public static float m_minBugTime = 5.0f;
    public static void reportBug(string _par1, string _par2)
    {
        // Para evitar bombardear el servidor, solo permito una llamada cada 5s
        if (m_lastCall + m_minBugTime > Time.realtimeSinceStartup) return;
        m_lastCall = Time.realtimeSinceStartup;

        // Traza:
        System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
        string traza = "[";
        // Frames run from the outermost caller inward and stop at index 2, which leaves out the
        // two innermost frames, including reportBug itself.
        for (int i = (stackTrace.FrameCount - 1); i >= 2; --i) // Los ultimos 2 siguen el mismo patron
            traza += "/" + stackTrace.GetFrame(i).GetMethod().ReflectedType + "." + stackTrace.GetFrame(i).GetMethod().Name;
        traza += "]";

        // Datos:
        WWWForm form = new WWWForm();
        form.AddField("par1", _par1);
        form.AddField("par2", _par2 + " " + traza);

        // Call:
        newWSDaemon.callWS("/publicWS/bug.jsp", null, null, form);
    }

    /// <summary>
    ///  Filtra las palabras malsonantes con asteriscos
    /// </summary>
    /// <param name="_str"></param>
    /// <returns></returns>
    /// 
    public static string filterText(string _str)
    {
        // Zone "886" chooses the per-character filter; every other zone uses the per-word filter.
        if (zone == "886")
        {
            return filterByChar(_str);
        }
        else
        {
            return filterByWord(_str);
        }
    }
    public static string filterByChar(string _str)
    {
        return _str;
    }
    public static string filterByWord(string _str)
    {
        return _str;
    }

    /// <summary>
    ///  La hora del juego, corregida por el offset que nos ha marcado el servidor ( Stats.loginInfo["hora"] )
    /// </summary>
    /// <returns></returns>
    public static DateTime DateTimeNow
    {
        // difTime defaults to zero, so until it is set this returns plain local time.
        get { return DateTime.Now + difTime; }
    }

    /// <summary>
    /// Expects exactly 14 digits, yyyyMMddHHmmss; e.g. "20120210095558" becomes 2012-02-10
    /// 09:55:58. Any other length throws FormatException.
    /// </summary>
    public static DateTime parseDate(string _dateStr)
    {
        // 20120210095558
        DateTime date = DateTime.ParseExact(_dateStr, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        return date;
    }
}

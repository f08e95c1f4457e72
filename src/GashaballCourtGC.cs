using UnityEngine;

public class GashaballCourtGC : newSprite
{
	private const int ID_PLAYER = 1;
	private const float OPTIMUS_FRAME = 16f;
	
	private static GashaballCourtGC m_instance = null;
	public static GashaballCourtGC instance { get { return m_instance; } }
	void Awake() { m_instance = this; }
	public override void OnDestroy() { m_instance = null; base.OnDestroy(); }
	
	Transform m_BallGO		= null; // balon del escenario de courtGC cargado
	GameObject m_player_go	= null;
	
	GameObject m_GashaCourt	= null;
	GameObject m_Trail		= null;
	Transform m_BasketTransform = null;
	bool m_bOnce=false;
	bool m_bOnceDoShot=true;
	Vector3 tmp;
	
    public void onFrame0()
    {
	  m_bOnce=false;
	  m_bOnceDoShot=true;
      // The court is created in onPackLoaded, at once if the pack is already loaded.
      mainGC.showLoading = true;
      if(StreamingDaemon.getPackFile("GashaballCourt") == null)
      {
    	StreamingPack sp = new StreamingPack("GashaballCourt", onPackLoaded);
    	sp.addPackFile("GashaballCourt");
    	sp.close();
      }
      else
    	onPackLoaded(null);
      onUnload = delegate(newCharacter _this)
      {
      	Debug.Log("onUnload GashaballCourtGC");
      	UnLoad();
      };
    }
    
    void UnLoad()
    {	
		// Switches back to the root camera before the court is destroyed.
		camSwap(0);
		
		// Quitamos el borde iluminado y restauramos el logo de "Gashaball"
		newRoot.loadMovie("cabecera", delegate(newCharacter _this2) // loadMovieEvent
		{				
		}, mainGC.mc_cabecera);
	
		Destroy(m_GashaCourt);
		Destroy(m_player_go);
		StreamingDaemon.Unload(StreamingDaemon.getPackFile("GashaballCourt"));
	}
    
    public void onPackLoaded(object _userData)
    {
      mainGC.showLoading = false;
      m_GashaCourt = Instantiate(  StreamingDaemon.getPackFile("GashaballCourt").mainAsset) as GameObject;
      m_GashaCourt.name="GashaballCourt";
      // Always uses the player at index 1 of the current team.
      teamDescriptor.playerDescriptor pd = Stats.currentTeam.players[  ID_PLAYER ];
	  m_player_go = Instantiate(pd.gameObject) as GameObject;
	  //this for animations
	  m_player_go.AddComponent<GashaPlayer>().init(m_GashaCourt.transform);
	  Debug.Log("NAME: " + m_player_go.name);
	  //to prevent clash of camera
	  camSwap(1);
    }
    
    void camSwap(int currentCam)
    {
		// This relies on at least two objects tagged MainCamera; index 1 is the court camera, on
		// while it is current (1) and off when the root camera is (0).
		GameObject[] _cams = GameObject.FindGameObjectsWithTag("MainCamera");
		Camera _mc = _cams[1].GetComponent<Camera>();
        if(currentCam == 1)
        {
            newRoot.root.camera.enabled = false;
            _mc.camera.enabled = true;
        }
        else
        {
            newRoot.root.camera.enabled = true;
            _mc.camera.enabled = false;
        }
    }
}

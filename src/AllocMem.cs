using UnityEngine;
using System.Text;

public class AllocMem : MonoBehaviour {
	
	// Shows bytes allocated
	
	// Attach to camera
	// Use collider if you want it to work in the editor
	
	/// <summary>
	/// Shows the FPS
	/// </summary>
	public bool showFPS;
	
	/// <summary>
	/// Shows the memory in in editor
	/// </summary>
	/// <remarks>
	/// Does not work like it should yet.
	/// </remarks>
	public bool showInEditor;
	public bool show = true;
    private float lastAllocSet = -9999;

    private float	lastCollect			= 0;
	private float	lastCollectNum		= 0;
	private float	delta				= 0;
	private float	lastDeltaTime		= 0;
	private int		allocRate			= 0;
	private int		lastAllocMemory		= 0;

	private int		allocMem			= 0;			// GCe allocated memory
	private int		collectAlloc		= 0;			// At last garbage collect

	private int		peakAlloc			= 0;			// Peak alloc since start or since last check
	
	
	// Unity code functions:
	// ---------------------
	
	public void Awake () {
		useGUILayout = false;
	}

    public void Start() {
        UnityEngine.Profiler.logFile = "mylog.log";
        UnityEngine.Profiler.enabled = true;
    }


	public void OnGUI() {
		
		int collNum = System.GC.CollectionCount(0);
		
		if (lastCollectNum != collNum) {
			lastCollectNum = collNum;
			delta = Time.realtimeSinceStartup - lastCollect;
			lastCollect = Time.realtimeSinceStartup;
			lastDeltaTime = Time.deltaTime;
			collectAlloc = allocMem;
		}
		
		// Get alloc
		allocMem = (int)System.GC.GetTotalMemory(false);
		peakAlloc = allocMem > peakAlloc ? allocMem : peakAlloc;
		
		#if UNITY_EDITOR
		// This is not accurate without the memory usage API:s
		// Works kinda at the moment, but the currently allocated and the peak is as currently in use + collectAlloc
		if(showInEditor) {
			allocMem += collectAlloc;
			peakAlloc = allocMem > peakAlloc ? allocMem : peakAlloc;
		}
		#endif
		
		if (Time.realtimeSinceStartup - lastAllocSet > 0.3f) {
			int alloc = allocMem-lastAllocMemory;
			lastAllocMemory = allocMem;
			lastAllocSet = Time.realtimeSinceStartup;
			
			if (alloc >= 0)	allocRate = alloc;
		}
		
		// ---
		
		StringBuilder text = new StringBuilder();
		
		text.Append ("Currently allocated           ");
		text.Append ((allocMem/1000000f).ToString ("0"));
		text.Append ("mb\n");
			
		text.Append ("Peak allocated                ");
		text.Append ((peakAlloc/1000000f).ToString ("0"));
		text.Append ("mb (last  collect ");
		text.Append ((collectAlloc/1000000f).ToString ("0"));
		text.Append (" mb)\n");
		
		text.Append ("Allocation rate                 ");
		text.Append ((allocRate/1000000f).ToString ("0.0"));
		text.Append ("mb\n");
		
		text.Append ("Collection frequency         ");
		text.Append (delta.ToString ("0.00"));
		text.Append ("s\n");
		
		text.Append ("Last collect delta             ");
		text.Append (lastDeltaTime.ToString ("0.000"));
		text.Append ("s (");
		text.Append ((1f/lastDeltaTime).ToString ("0.0"));
		text.Append (" fps)");
		text.Append("\nFPS                               " + (1f / Time.deltaTime).ToString("0.0") + " fps");

        GUI.Box(new Rect(5, 5, 420, 320 + (showFPS ? 16 : 0)), string.Empty);

        System.Text.StringBuilder bLeft = new System.Text.StringBuilder();
        bLeft.Append("\n ");
        bLeft.Append("\nAll\t\t\t\t\t\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Object)).Length);
        bLeft.Append("\nTextures\t\t\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Texture)).Length);
        bLeft.Append("\nAudioClips\t\t\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.AudioClip)).Length);
        bLeft.Append("\nMeshes\t\t\t\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Mesh)).Length);
        bLeft.Append("\nMaterials\t\t\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Material)).Length);
        bLeft.Append("\nGameObjects\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.GameObject)).Length);
        bLeft.Append("\nComponents\t\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Component)).Length);
        bLeft.Append("\nNewSprites\t\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(newSprite)).Length);
        bLeft.Append("\nLights\t\t\t\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Light)).Length);

        System.Text.StringBuilder bLeftB = new System.Text.StringBuilder();
        bLeftB.Append("\n|\t\tRigidbodys\t\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Rigidbody)).Length);
        bLeftB.Append("\n|\t\tTransforms\t\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Transform)).Length);
        bLeftB.Append("\n|\t\tMeshFilters\t\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.MeshFilter)).Length);
        bLeftB.Append("\n|\t\tMeshRenderers\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.MeshRenderer)).Length);
        bLeftB.Append("\n|\t\tBehaviours\t\t\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Behaviour)).Length);
        bLeftB.Append("\n|\t\tColliders\t\t\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Collider)).Length);
        bLeftB.Append("\n|\t\tShaders\t\t\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Shader)).Length);
        bLeftB.Append("\n|\t\tRenderers\t\t\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Renderer)).Length);
        bLeftB.Append("\n|\t\tBasketPlayers\t\t\t" + Resources.FindObjectsOfTypeAll(typeof(BasketPlayer)).Length);



        System.Text.StringBuilder bLeft1 = new System.Text.StringBuilder();
        bLeft1.Append("\n ");
        bLeft1.Append("\ncache\tmaximumAvailableDiskSpace\t\t\t\t" + Caching.maximumAvailableDiskSpace + " bytes");
        bLeft1.Append("\ncache\tspaceOccupied\t\t\t\t\t\t\t\t\t" + Caching.spaceOccupied + " bytes");

		GUI.Label (new Rect (10, 5, 1000, 200), text.ToString ());

        GUI.Label(new Rect(10, 80, 1000, 200), bLeft.ToString());
        GUI.Label(new Rect(210, 95, 1000, 200), bLeftB.ToString());


        GUI.Label(new Rect(10, 230, 1000, 200), bLeft1.ToString());

    }
		
}

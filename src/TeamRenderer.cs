/*
 * Builds a football-style team's kit texture, each player's body texture and model, and a head
 * portrait, all by drawing into a hidden orthographic camera's render texture and reading the
 * pixels back. createTeam creates the single component on its first call and queues asset packs,
 * and onPackLoaded then renders the kit, renders every player texture and builds every player
 * model. Each render sets m_mode and the static current team and player, then calls
 * camera.Render(); OnPostRender reads that shared state to choose what to draw and capture. Calls
 * must therefore run one at a time, with m_currentPlayer set before the instance updatePlayer or
 * loadModel.
 */
using System;
using UnityEngine;

public class TeamRenderer : MonoBehaviour {

	private const float m_scale = 1.0f;
	/// <summary>
	/// Size of the render texture and of each player texture; Awake sizes the orthographic view to
	/// match, so one world unit covers one pixel.
	/// </summary>
	private static int m_width = 1024, m_heigth = 512;
	/// <summary>
	/// Size of the kit region, read back from the origin into the team texture and drawn back at
	/// the same size in modes 1 and 3.
	/// </summary>
	private static int m_equipationWidth = 433, m_equipationHeight = 413;
	/// <summary>
	/// Built by onPackLoaded from the kit numbers and colours and passed on to updatePlayer and
	/// model2Texture, which only append to their own copies.
	/// </summary>
	private static string m_currentHash = null;

	/// <summary>
	/// The single instance created by createTeam; the static forceEquipation and updatePlayer use
	/// it, so createTeam has to run before them.
	/// </summary>
	private static TeamRenderer m_teamCreator;

	public delegate void callback();

	/// <summary>
	/// Count of leading roster entries processed, clamped to the roster length.
	/// </summary>
	private static int m_currentMax;
	private static teamDescriptor m_currentTeam;
	private static teamDescriptor.playerDescriptor m_currentPlayer;
	/// <summary>
	/// Chooses the color2x colour set over color1x when the kit is drawn in mode 0.
	/// </summary>
	private static bool m_secondEquipation;
	/// <summary>
	/// Model name that mode 1 uses to build the "Players/" pack key.
	/// </summary>
	private string m_currentModel;

	/// <summary>
	/// Head capture written by mode 2 and handed to the player's front texture by model2Texture.
	/// </summary>
	private Texture2D m_currentTexture;
	private int m_mode;		//0 = equipation; 1 = model; 2 cap
	/// <summary>
	/// Screen position of the head, set by model2Texture and used to centre the mode 2 capture.
	/// </summary>
	private Vector3 m_capPosition;
	/// <summary>
	/// Kept because createTeam returns before its packs have loaded; onPackLoaded invokes it at the
	/// end.
	/// </summary>
	private static callback m_callback = null;

	/// <summary>
	/// Repaints every player's texture in place: rebuilds the team kit, then for each of the first
	/// _max players redraws it over the existing player texture (mode 3). Each player must already
	/// have a texture, so createTeam must have run first; players with id 0, which it skips, are
	/// skipped here too. _max is clamped to the roster size.
	/// </summary>
	public static void forceEquipation(teamDescriptor _team, callback _callback = null, int _max = 100) {
		
		m_currentTeam = _team;
		if (_max > m_currentTeam.players.Length) {
			_max = m_currentTeam.players.Length;
		}
		m_currentMax = _max;

		m_teamCreator.updateEquipation();

		for (int i = 0; i < m_currentMax; i++) {
			m_currentPlayer = m_currentTeam.players[i];
			if (m_currentPlayer.id != 0) {
				m_teamCreator.m_mode = 3;
				m_teamCreator.camera.Render();
			}
		}
		if (_callback != null) {
			_callback();
		}
	}

	/// <summary>
	/// Rebuilds one player's texture and model against the kit already rendered. pmd.Value throws
	/// if the model id has no descriptor, because Nullable.Value throws when it holds no value.
	/// </summary>
	public static void updatePlayer(teamDescriptor _team, int _player, callback _callback = null) {

		m_currentTeam = _team;
		m_currentPlayer = m_currentTeam.players[_player];
		playerModelDescriptor? pmd = playerModelDescriptor.getByID(m_currentPlayer.modelID);
		m_teamCreator.m_currentModel = pmd.Value.model;

		if (m_currentPlayer.texture != null) {
			// The old texture is destroyed; mode 1 assigns a new one, but only while the team
			// texture exists.
			GameObject.DestroyImmediate(m_currentPlayer.texture, true);
		}

		m_teamCreator.m_mode = 1;
		m_teamCreator.camera.Render();
		// Runs after the render, so the rebuilt model's body picks up the new texture and mode 1
		// has already set the player's bundle.
		m_teamCreator.loadModel();

		if (_callback != null) {
			_callback.Invoke();
		}

	}

	public static void createTeam(teamDescriptor _team, bool _secondEquipation = false, callback _callback = null, int _max = 100) {

		// Created lazily; AddComponent runs Awake at once, which sets up the camera before any
		// render.
		if (m_teamCreator == null) {

			GameObject go = new GameObject();
			go.name = "teamCreator";
			m_teamCreator = go.AddComponent<TeamRenderer>();

		}

		m_secondEquipation = _secondEquipation;
		m_currentTeam = _team;
		m_callback = _callback;
		
		// onPackLoaded is handed to the pack and does all the rendering, so this method itself
		// draws nothing.
		StreamingPack pack = new StreamingPack("Needs", onPackLoaded, null, null);

		pack.addPackFile("Equipations", null);
		pack.addPackFile("Tattoes", null);
		pack.addPackFile("Armbands", null);
		pack.addPackFile("Wristbands", null);
		pack.addPackFile("Shoes", null);
		

		// For example, _max 100 with a 12-player roster gives 12.
		if (_max > m_currentTeam.players.Length) {
			_max = m_currentTeam.players.Length;
		}
		m_currentMax = _max;

		for (int i = 0; i < m_currentMax; i++) {

			if (m_currentTeam.players[i] == null) {
				Debug.LogError("ERR >>> " + i);
			}

			playerModelDescriptor? pmd = playerModelDescriptor.getByID(m_currentTeam.players[i].modelID);

			if (pmd != null) {
				// When a player's model bundle arrives, the first two characters of its main asset
				// name choose the animation pack; a name starting "MT" queues "AnimsMT". loadModel
				// later relies on that pack.
				pack.addPackFile("Players/" + pmd.Value.model, delegate(object _assetBundle) {

					if (_assetBundle == null) {
						return;
					}
					AssetBundle bundle = _assetBundle as AssetBundle;
					string id = bundle.mainAsset.name.Substring(0, 2);

					pack.addPackFile("Anims" + id, null);
				});
			} else {
				Debug.LogError("No se puede encontrar el modelo " + m_currentTeam.players[i].modelID);
			}
		}

		pack.close();
	}

	/// <summary>
	/// Order matters here. The kit must be rendered first, because mode 1 draws the team texture
	/// and skips the player when it is null. Every player texture is then rendered before any model
	/// is built, because loadModel puts that texture on the body and instantiates the bundle that
	/// mode 1 stored.
	/// </summary>
	public static void onPackLoaded(object _userData) {
		
		// String concatenation of the kit numbers and colour values, for example "H" followed by
		// the tshirt number, the shorts number and the six colours as text.
		m_currentHash = "H" + m_currentTeam.tshirt + m_currentTeam.shorts + m_currentTeam.color11 + m_currentTeam.color12 + m_currentTeam.color13 +
						m_currentTeam.color21 + m_currentTeam.color22 + m_currentTeam.color23;
		
		m_teamCreator.updateEquipation();
		
		for (int i = 0; i < m_currentMax; i++) {
			
			m_currentPlayer = m_currentTeam.players[i];
			
			// Roster entries with id 0 get neither a texture nor a model.
			if (m_currentPlayer.id != 0) {
				m_teamCreator.updatePlayer(m_currentHash);
			}
		}
		
		for (int i = 0; i < m_currentMax; i++) {
			
			m_currentPlayer = m_currentTeam.players[i];
			
			if (m_currentPlayer.id != 0) {
				m_teamCreator.loadModel();
			}
		}

		if (m_callback != null) {
			m_callback();
		}
	}

	private void Awake() {
		
		// A 1024x512 ARGB32 target with a 16-bit depth buffer.
		RenderTexture texture = new RenderTexture(m_width, m_heigth, 16, RenderTextureFormat.ARGB32);
		texture.name = "CookerRenderTexture";
		texture.isPowerOfTwo = true;
		texture.Create();
		
		gameObject.AddComponent<Camera>();
		camera.backgroundColor = new Color(0f, 0f, 0f, 0f);
		camera.targetTexture = texture;
		camera.clearFlags = CameraClearFlags.SolidColor;
		
		// Centred at (512, 256); with orthographicSize 256 and a 2:1 target the view spans
		// 1024x512 world units.
		camera.transform.position = new Vector3(m_width / 2f, m_heigth / 2f, 1f);
		camera.transform.rotation = Quaternion.Euler(0, 180f, 180f);
		// Only layer 29 is drawn; model2Texture moves a model onto that layer just for the head
		// capture.
		camera.cullingMask = (1 << 29);
		
		camera.orthographic = true;
		camera.orthographicSize = m_heigth / 2f;
		
		camera.ResetAspect();
		camera.ResetProjectionMatrix();
		camera.ResetReplacementShader();
		camera.ResetWorldToCameraMatrix();
		
		// Disabled, so the camera renders only when a method here calls camera.Render().
		camera.enabled = false;
		gameObject.active = false;
		gameObject.layer = 31;
		
		// Adds an FXAA image effect whose shader is loaded from Resources.
		gameObject.AddComponent<FXAA3ImageEffect>().shader = Resources.Load("Shaders/FXAA3Shader", typeof(Shader)) as Shader;
	}

	/// <summary>
	/// Runs after each explicit render while the camera's render texture is the target, so
	/// DrawTexture paints into it and ReadPixels copies from it. Mode 0 captures the kit, 1 a
	/// player texture, 2 a head portrait, and 3 repaints an existing player texture.
	/// </summary>
	private void OnPostRender() {
		switch (m_mode) {
			case 0:
				// A C# switch shares one scope across its sections, so case 1 reuses texture and
				// ab declared here; moving these declarations breaks case 1.
				Texture texture;
				AssetBundle ab = StreamingDaemon.getPackFile("Equipations");
				// Each design has three mask layers tinted with the team's three colours, the
				// second kit using the color2x set. The shorts sit at x = 236 and use the shorts
				// number.
				texture = ab.Load("TShirts" + m_currentTeam.tshirt + "_1", typeof(Texture2D)) as Texture2D;
				cookerMaterial.color = m_secondEquipation ? m_currentTeam.color21 : m_currentTeam.color11;
				Graphics.DrawTexture(new Rect(0, 0, texture.width * 1f, texture.height * 1f), texture, cookerMaterial);
				texture = ab.Load("TShirts" + m_currentTeam.tshirt + "_2", typeof(Texture2D)) as Texture2D;
				cookerMaterial.color = m_secondEquipation ? m_currentTeam.color22 : m_currentTeam.color12;
				Graphics.DrawTexture(new Rect(0, 0, texture.width * 1f, texture.height * 1f), texture, cookerMaterial);
				texture = ab.Load("TShirts" + m_currentTeam.tshirt + "_3", typeof(Texture2D)) as Texture2D;
				cookerMaterial.color = m_secondEquipation ? m_currentTeam.color23 : m_currentTeam.color13;
				Graphics.DrawTexture(new Rect(0, 0, texture.width * 1f, texture.height * 1f), texture, cookerMaterial);
				texture = ab.Load("Shorts" + m_currentTeam.shorts + "_1", typeof(Texture2D)) as Texture2D;
				cookerMaterial.color = m_secondEquipation ? m_currentTeam.color21 : m_currentTeam.color11;
				Graphics.DrawTexture(new Rect(236, 0, texture.width * 1f, texture.height * 1f), texture, cookerMaterial);
				texture = ab.Load("Shorts" + m_currentTeam.shorts + "_2", typeof(Texture2D)) as Texture2D;
				cookerMaterial.color =  m_secondEquipation ? m_currentTeam.color22 : m_currentTeam.color12;
				Graphics.DrawTexture(new Rect(236, 0, texture.width * 1f, texture.height * 1f), texture, cookerMaterial);
				texture = ab.Load("Shorts" + m_currentTeam.shorts + "_3", typeof(Texture2D)) as Texture2D;
				cookerMaterial.color = m_secondEquipation ? m_currentTeam.color23 : m_currentTeam.color13;
				Graphics.DrawTexture(new Rect(236, 0, texture.width * 1f, texture.height * 1f), texture, cookerMaterial);
				// The untinted overlay drawn in white at x = 351 after the tinted shirt and shorts
				// layers.
				texture = ab.Load("TShirts_L1", typeof(Texture2D)) as Texture2D;
				cookerMaterial.color = Color.white;
				Graphics.DrawTexture(new Rect(351, 0, texture.width * 1f, texture.height * 1f), texture, cookerMaterial);
				
				// RGB565 has no alpha channel, so the capture drops transparency; Apply uploads
				// the read pixels.
				m_currentTeam.texture = new Texture2D(m_equipationWidth, m_equipationHeight, TextureFormat.RGB565, false);
				m_currentTeam.texture.ReadPixels(new Rect(0, 0, m_equipationWidth, m_equipationHeight), 0, 0, false);
				m_currentTeam.texture.Apply();
				break;
			case 1:
				// With no team texture, nothing is drawn and the player texture stays as the
				// caller left it.
				if (m_currentTeam.texture != null) {
					// The bundle stored here is the one loadModel instantiates.
					m_currentPlayer.bundle = ab = StreamingDaemon.getPackFile("Players/" + m_currentModel);

					if (ab == null) {
						Debug.Log("Error al cargar Players/" + m_currentModel);
					}
					// Kit first, then skin at x = 432 and eyes at y = 414, so the later layers
					// paint over the kit where they overlap.
					Graphics.DrawTexture(new Rect(0, 0, m_equipationWidth, m_equipationHeight), m_currentTeam.texture);
					texture = ab.Load("skin", typeof(Texture2D)) as Texture2D;
					if (texture != null) {
						Graphics.DrawTexture(new Rect(432, 0, texture.width * 1f, texture.height * 1f), texture);
					}
					texture = ab.Load("eyes", typeof(Texture2D)) as Texture2D;
					if (texture != null) {
						Graphics.DrawTexture(new Rect(0, 414, texture.width * 1f, texture.height * 1f), texture);
					}
					// Shoe cloth comes from slot 6, or from cloth 54 when that slot is empty. Slot
					// 6 with uses 0 falls back to "Shoes1_1"; otherwise model 3 with texture 2
					// loads "Shoes3_2". The shoe is drawn at x = 868.
					clothDescriptor? shoe = clothDescriptor.getByID(m_currentPlayer.slots[6].id != 0 ? m_currentPlayer.slots[6].id : 54);
					if (shoe != null) {
						ab = StreamingDaemon.getPackFile("Shoes");
						
						if (m_currentPlayer.slots[6].uses != 0) {
							texture = ab.Load("Shoes" + shoe.Value.model + "_" + shoe.Value.texture, typeof(Texture2D)) as Texture2D;
						} else {
							texture = ab.Load("Shoes1_1", typeof(Texture2D)) as Texture2D;
						}
						if (texture != null) {
							Graphics.DrawTexture(new Rect(868, 0, texture.width * 1f, texture.height * 1f), texture);
						}
					}
					// Slots 0 and 1 hold tattoos drawn at (614, 424) and (614, 272); the asset
					// name uses only the cloth's texture field, and the shoe variable is reused
					// for them.
					if (m_currentPlayer.slots[0].id != 0) {
						shoe = clothDescriptor.getByID(m_currentPlayer.slots[0].id);
						if (shoe != null) {
							ab = StreamingDaemon.getPackFile("Tattoes");
							texture = ab.Load("tattoo" + shoe.Value.texture, typeof(Texture2D)) as Texture2D;
							
							if (texture != null) {
								Graphics.DrawTexture(new Rect(614, 424, texture.width * 1f, texture.height * 1f), texture);
							}
						}
					}
					if (m_currentPlayer.slots[1].id != 0) {
						shoe = clothDescriptor.getByID(m_currentPlayer.slots[1].id);
						if (shoe != null) {
							ab = StreamingDaemon.getPackFile("Tattoes");
							texture = ab.Load("tattoo" + shoe.Value.texture, typeof(Texture2D)) as Texture2D;
							
							if (texture != null) {
								Graphics.DrawTexture(new Rect(614, 272, texture.width * 1f, texture.height * 1f), texture, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0);
							}
						}
					}
					
					fontMaterial.color = Color.white;
					// "00" pads the shirt number, so 7 becomes "07"; it is drawn twice, at y 310
					// with 0.7 scale and at y 100 with full scale, differing in the boolean
					// argument.
					NumberRenderer.instance.drawNumber(m_currentPlayer.number.ToString("00"), Stats.xDorsal, 310, 1f, 0.7f, false, fontMaterial);
					NumberRenderer.instance.drawNumber(m_currentPlayer.number.ToString("00"), Stats.xDorsal, 100, 1f, 1f, true, fontMaterial);

					// Captures the whole 1024x512 target as the player texture.
					m_currentPlayer.texture = new Texture2D(m_width, m_heigth, TextureFormat.RGB565, false);
					m_currentPlayer.texture.ReadPixels(new Rect(0, 0, m_width, m_heigth), 0, 0, false);
					m_currentPlayer.texture.Apply();
				}
				break;
			case 2:
				m_currentTexture = new Texture2D(128, 128, TextureFormat.ARGB4444, false);
				m_currentTexture.wrapMode = TextureWrapMode.Clamp;
				// A 128x128 square centred on the head in x and offset in y; a head at (512, 300)
				// gives the rect (448, 132, 128, 128).
				Rect headRect = new Rect(m_capPosition.x - 64f, m_heigth - m_capPosition.y - 80f, 128f, 128f);
				m_currentTexture.ReadPixels(headRect, 0, 0, false);
				m_currentTexture.Apply();
				break;
			// Needs an existing player texture. It is redrawn as the base with point filtering so
			// the copy is not blurred, then set back to bilinear. The current kit and numbers are
			// drawn over it and read back into the same texture, so skin, shoes and tattoos are
			// kept while the kit region is replaced.
			case 3:
				m_currentPlayer.texture.filterMode = FilterMode.Point;
				Graphics.DrawTexture(new Rect(0, 0, m_width, m_heigth), m_currentPlayer.texture);
				m_currentPlayer.texture.filterMode = FilterMode.Bilinear;
				Graphics.DrawTexture(new Rect(0, 0, m_equipationWidth, m_equipationHeight), m_currentTeam.texture);
				fontMaterial.color = Color.white;
				NumberRenderer.instance.drawNumber(m_currentPlayer.number.ToString("00"), Stats.xDorsal, 310, 1f, 0.7f, false, fontMaterial);
				NumberRenderer.instance.drawNumber(m_currentPlayer.number.ToString("00"), Stats.xDorsal, 100, 1f, 1f, true, fontMaterial);
				
				m_currentPlayer.texture.ReadPixels(new Rect(0, 0, m_width, m_heigth), 0, 0, false);
				m_currentPlayer.texture.Apply();
				break;
		}
	}

	public void setShoes(teamDescriptor.playerDescriptor _currentPlayer) {
		// Packs model and texture into one int as model << 8 | texture; the default 1 << 8 | 1 is
		// 257. Model 3 with texture 2 gives 770, so id becomes 3.
		int shoe = 1 << 8 | 1;
		clothDescriptor? shoeInfo = clothDescriptor.getByID(_currentPlayer.slots[6].id);
		if (shoeInfo != null) {
			if (_currentPlayer.slots[6].uses != 0) {
				shoe = shoeInfo.Value.model << 8 | shoeInfo.Value.texture;
			}
		}
		int id = shoe >> 8;
		
		Transform bundleTransform = _currentPlayer.gameObject.transform;
		// The asset name is the first two characters of the player object's name plus "_Shoes" and
		// the two-digit id, such as "MT_Shoes03"; loadModel sets that name before calling here.
		GameObject shoeModel = StreamingDaemon.getPackFile("Shoes").Load(bundleTransform.name.Substring(0, 2) + "_Shoes" + id.ToString("00")) as GameObject;
		// The shoe child is looked up in lowercase first, then capitalised.
		Transform root = shoeModel.transform.Find("shoes");
		if (root == null) {
			root = shoeModel.transform.Find("Shoes");
		}
		GameObject instantiation = UnityEngine.Object.Instantiate(root.gameObject) as GameObject;
		instantiation.transform.parent = bundleTransform;
		// Remaps the shoe mesh's six bones by name onto the player's own skeleton so the shoes
		// deform with it. The mesh must have at least six bones, and a name outside these six
		// leaves a null entry.
		Transform[] bones = new Transform[6];
		for(int i = 0; i < 6; i++) {
			switch ((instantiation.renderer as SkinnedMeshRenderer).bones[i].name) {
			case "Bip01 L Calf": bones[i] = bundleTransform.FindChild("Bip01/Bip01 Pelvis/Bip01 L Thigh/Bip01 L Calf");
				break;
			case "Bip01 L Foot": bones[i] = bundleTransform.FindChild("Bip01/Bip01 Pelvis/Bip01 L Thigh/Bip01 L Calf/Bip01 L Foot");
				break;
			case "Bip01 L Toe0": bones[i] = bundleTransform.FindChild("Bip01/Bip01 Pelvis/Bip01 L Thigh/Bip01 L Calf/Bip01 L Foot/Bip01 L Toe0");
				break;
			case "Bip01 R Calf": bones[i] = bundleTransform.FindChild("Bip01/Bip01 Pelvis/Bip01 R Thigh/Bip01 R Calf");
				break;
			case "Bip01 R Foot": bones[i] = bundleTransform.FindChild("Bip01/Bip01 Pelvis/Bip01 R Thigh/Bip01 R Calf/Bip01 R Foot");
				break;
			case "Bip01 R Toe0": bones[i] = bundleTransform.FindChild("Bip01/Bip01 Pelvis/Bip01 R Thigh/Bip01 R Calf/Bip01 R Foot/Bip01 R Toe0");
				break;
			}
		}
		(instantiation.renderer as SkinnedMeshRenderer).bones = bones;
		(instantiation.renderer as SkinnedMeshRenderer).updateWhenOffscreen = true;
		// Shoes take the body's second material when there is one, otherwise its first; the name
		// "shoes" lets setPlayerLayer find them.
		Material[] materials = bundleTransform.Find("body").renderer.materials;
		if (materials.Length > 1) {
			instantiation.renderer.material = materials[1];
		} else {
			instantiation.renderer.material = materials[0];
		}
		
		instantiation.name = "shoes";
	}

	/// <summary>
	/// _type 0 to 3 selects the right armband, left armband, right wristband and left wristband,
	/// read from slots 2 to 5. A slot with uses 0 returns early and leaves the current mesh in
	/// place.
	/// </summary>
	private void setItem(teamDescriptor.playerDescriptor _currentPlayer, int _type) {
		
		Transform bundleTransform = _currentPlayer.gameObject.transform;
		clothDescriptor? clothInfo = null;
		string transformPath = string.Empty;
		string partName = string.Empty;
		
		switch (_type) {
			case 0:
				transformPath = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/";
				partName = "Armband_right";
				clothInfo = clothDescriptor.getByID(_currentPlayer.slots[2].id);
				if (_currentPlayer.slots[2].uses == 0) {
					return;
				}
				break;
			case 1:
				transformPath = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/";
				partName = "Armband_left";
				clothInfo = clothDescriptor.getByID(_currentPlayer.slots[3].id);
				if (_currentPlayer.slots[3].uses == 0) {
					return;
				}
				break;
			case 2:
				transformPath = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/";
				partName = "Wristband_right";
				clothInfo = clothDescriptor.getByID(_currentPlayer.slots[4].id);
				if (_currentPlayer.slots[4].uses == 0) {
					return;
				}
				break;
			case 3:
				transformPath = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/";
				partName = "Wristband_left";
				clothInfo = clothDescriptor.getByID(_currentPlayer.slots[5].id);
				if (_currentPlayer.slots[5].uses == 0) {
					return;
				}
				break;
		}
		
		// Does nothing if the part is missing from the skeleton; a slot whose cloth id has no
		// descriptor clears the mesh.
		Transform armband = bundleTransform.Find(transformPath + partName);
		if (armband != null) {
			MeshFilter mf = (MeshFilter)armband.GetComponent(typeof(MeshFilter));
			if (mf != null) {
				if (clothInfo == null) {
					mf.sharedMesh = null;
					return;
				}
				// Armbands come from the "Armbands" pack and wristbands from "Wristbands";
				// textures are named like "armband2_5". Right-side parts (types 0 and 2) have
				// their texture mirrored by a (-1, 1) scale.
				if (_type < 2) {
					mf.sharedMesh = StreamingDaemon.getPackFile("Armbands").Load(partName) as Mesh;
					if (_type == 0) {
						armband.renderer.material.mainTextureScale = new Vector2(-1, 1);
					}
					armband.renderer.material.mainTexture = StreamingDaemon.getPackFile("Armbands").Load("armband" + clothInfo.Value.model + "_" + clothInfo.Value.texture) as Texture2D;
				} else {
					mf.sharedMesh = StreamingDaemon.getPackFile("Wristbands").Load(partName) as Mesh;
					if (_type == 2) {
						armband.renderer.material.mainTextureScale = new Vector2(-1, 1);
					}
					armband.renderer.material.mainTexture = StreamingDaemon.getPackFile("Wristbands").Load("wristband" + clothInfo.Value.model + "_" + clothInfo.Value.texture) as Texture2D;
				}
			}
		}
	}

	/// <summary>
	/// Builds the model for m_currentPlayer and does nothing when its model id has no descriptor.
	/// The model bundle's contents are moved under a fresh instance of the matching animation
	/// asset, which replaces any earlier object. The player is then dressed and photographed, and
	/// is left on layer 31.
	/// </summary>
	public void loadModel() {
		
		teamDescriptor.playerDescriptor currentPlayer = m_currentPlayer;

		playerModelDescriptor? pmd = playerModelDescriptor.getByID(currentPlayer.modelID);
		string id = "MM";

		if (pmd != null) {

			GameObject go = UnityEngine.Object.Instantiate(currentPlayer.bundle.mainAsset) as GameObject;
			id = go.name.Substring(0, 2);

			if (currentPlayer.gameObject != null) {
				DestroyImmediate(currentPlayer.gameObject);
			}
			currentPlayer.gameObject = UnityEngine.Object.Instantiate(StreamingDaemon.getPackFile("Anims" + id).mainAsset) as GameObject;
			// Takes the model's name for now, because setShoes reads its first two characters; the
			// final rename comes only after setShoes and model2Texture.
			currentPlayer.gameObject.name = go.name;

			// Each reparent removes child 0 from go, so the loop ends once every child has moved.
			while (go.transform.childCount != 0) {
				go.transform.GetChild(0).parent = currentPlayer.gameObject.transform;
			}
			DestroyImmediate(go);
						
			Transform body = currentPlayer.gameObject.transform.Find("body");
			if (body != null) {
				body.renderer.materials[0].mainTexture = currentPlayer.texture;
				if (body.renderer.materials.Length > 1) {
					body.renderer.materials[1].mainTexture = currentPlayer.texture;
				}
			}
			setShoes(currentPlayer);
			if (!m_currentTeam.fake) {
				BasketPlayer basketPlayer = currentPlayer.gameObject.AddComponent<BasketPlayer>();
				basketPlayer.descriptor = currentPlayer;
				// The prefix sets the type index, "MU" to 0 through "FM" to 4; an unmatched prefix
				// leaves the default.
				string[] typeNames = new string[] { "MU", "MT", "MS", "MM", "FM" };
				for (int j = 0; j < typeNames.Length; j++) {
					if (id == typeNames[j]) {
						basketPlayer.type = j;
						break;
					}
				}
			}

			setItem(currentPlayer, 0);
			setItem(currentPlayer, 1);
			setItem(currentPlayer, 2);
			setItem(currentPlayer, 3);
			
			// Runs after the body texture, shoes and items are in place so the portrait shows
			// them.
			model2Texture(currentPlayer, m_currentHash);
			
			currentPlayer.gameObject.name = pmd.Value.model;

			// Layer 31 deactivates the hierarchy, makes its collider a trigger and disables its
			// state machine.
			setPlayerLayer(currentPlayer.gameObject, 31);
		}
	}

	/// <summary>
	/// Moves the model onto layer 29, then places, rotates and scales it for the camera. It then
	/// shifts it vertically so the head sits at y = 272 (256 + 16). A head measured at y = 700
	/// gives a difference of 428, so the model's y becomes 512 - 428 = 84. The layer and transform
	/// are restored afterwards.
	/// </summary>
	public void model2Texture(teamDescriptor.playerDescriptor _currentPlayer, string _hash) {
		_hash +=  _currentPlayer.slots[6].id + _currentPlayer.slots[1].id + _currentPlayer.slots[0].id;

		GameObject go = _currentPlayer.gameObject;
		int initialLayer = go.layer;

		setPlayerLayer(go, 29);

		Vector3 initialPosition = go.transform.position;
		Vector3 initialScale = go.transform.localScale;
		Quaternion initialRotation = go.transform.rotation;

		// x = 512 is the horizontal centre of the 1024-wide view.
		go.transform.position = new Vector3(m_heigth , m_heigth, -100f);
		go.transform.rotation = Quaternion.Euler(0, 0, 180f);

		go.transform.localScale = new Vector3(130f, 130f, 130.1f);

		float headHeight = go.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 Head").position.y;
		float difference = (headHeight - ((m_heigth * 0.5f) + 16f));
		
		go.transform.position = new Vector3(m_heigth, m_heigth - difference, -100f);

		m_capPosition = camera.WorldToScreenPoint(go.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 Head").position);

		m_mode = 2;
		camera.Render();

		setPlayerLayer(go, initialLayer);
		
		// The previous portrait is destroyed before the new capture replaces it.
		if (_currentPlayer.front != null) {
			UnityEngine.Object.DestroyImmediate(_currentPlayer.front, true);
		}
		_currentPlayer.front = m_currentTexture;
		
		go.transform.position = initialPosition;
		go.transform.localScale = initialScale;
		go.transform.rotation = initialRotation;
	}

	/// <summary>
	/// Sets m_currentModel from the player's model id and renders the player's texture in mode 1.
	/// The texture is nulled first, so mode 1 creates a new one; it stays null if the team texture
	/// is missing.
	/// </summary>
	public void updatePlayer(string _hash) {

		playerModelDescriptor? pmd = playerModelDescriptor.getByID(m_currentPlayer.modelID);

		m_currentModel = pmd.Value.model;

		if (m_currentPlayer.texture != null) {
			UnityEngine.Object.DestroyImmediate(m_currentPlayer.texture, true);
			m_currentPlayer.texture = null;
		}
		
		_hash +=  m_currentPlayer.slots[6].id + m_currentPlayer.slots[1].id + m_currentPlayer.slots[0].id;

		if (m_currentPlayer.texture == null) {
			m_mode = 1;
			camera.Render();
		}
		
		if (m_currentPlayer.texture != null) {
			m_currentPlayer.texture.Apply();
		}
	}

	/// <summary>
	/// Destroys the previous kit texture; mode 0 then creates and fills a new one.
	/// </summary>
	public void updateEquipation() {

		if (m_currentTeam.texture != null) {
			UnityEngine.Object.DestroyImmediate(m_currentTeam.texture, true);
		}
		m_mode = 0;
		camera.Render();
	}
	
	/// <summary>
	/// Created once and shared; mode 0 changes its tint before every draw.
	/// </summary>
	private static Material m_cookerMaterial = null;
	private static Material cookerMaterial {
		get {
			if (m_cookerMaterial == null) {
				m_cookerMaterial = new Material(Resources.Load("Shaders/cookerBase") as Shader);
			}
			return m_cookerMaterial;
		}
	}

	/// <summary>
	/// Created once and shared for drawing shirt numbers, tinted white before use.
	/// </summary>
	private static Material m_fontMaterial = null;
	private static Material fontMaterial {
		get {
			if (m_fontMaterial == null) {
				m_fontMaterial = new Material(Resources.Load("Shaders/cookerFont") as Shader);
			}
			return m_fontMaterial;
		}
	}

	/// <summary>
	/// Returns at once for a null object. Layer 31 deactivates the hierarchy, and any other layer
	/// activates it. The layer is set on the root and the named parts only, not on every
	/// descendant. Layer 0 makes the collider solid, ignores collisions with the ball and enables
	/// the state machine; any other layer makes the collider a trigger and disables the state
	/// machine.
	/// </summary>
	public static void setPlayerLayer(GameObject _go, int _layer) {
		
		if (_go == null) {
			return;
		}
		
		_go.layer = _layer;
		
		if (_layer == 31) {
			Utils.activeRecursive(_go, false);
		} else {
			Utils.activeRecursive(_go, true);
		}
		
		Transform t = _go.transform.Find("body");
		if (t != null) {
			t.gameObject.layer = _layer;
		}
		
		t = _go.transform.Find("shoes");
		if (t != null) {
			t.gameObject.layer = _layer;
		}
		
		t = _go.transform.Find("blob");
		if (t != null) {
			t.gameObject.layer = _layer;
		}
		
		t = _go.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Armband_right");
		if (t != null) {
			t.gameObject.layer = _layer;
		}
		
		t = _go.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Wristband_right");
		if (t != null) {
			t.gameObject.layer = _layer;
		}
		
		t = _go.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Armband_left");
		if (t != null) {
			t.gameObject.layer = _layer;
		}
		
		t = _go.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Wristband_left");
		if (t != null) {
			t.gameObject.layer = _layer;
		}
		
		BasketPlayer basketPlayer = _go.GetComponent<BasketPlayer>();
		if (_layer == 0) {
			if (_go.collider != null) {
				_go.collider.isTrigger = false;
				
				if (BasketCourt.ball) {
					Physics.IgnoreCollision(_go.collider, BasketCourt.ball.collider);
				}
			}
			if (basketPlayer != null) {
				basketPlayer.stateMachine.enabled = true;
			}
		} else {
			if (_go.collider != null) {
				_go.collider.isTrigger = true;
			}
			if (basketPlayer != null) {
				basketPlayer.stateMachine.enabled = false;
			}
		}
	}
}

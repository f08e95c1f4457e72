/// <summary>
/// The first movie: it reads the settings and preferences and loads the game's data pack "BBDD"
/// and the shop's packs, then main.
/// </summary>
public class preloadGC : newSprite
{
	public void onFrame0() {
		Stats.readConfigFile();
		Stats.readStats();
		StreamingPack pack = new StreamingPack("BBDD", delegate {
			newRoot.loadMovie("main", null, null);
			unloadMovie();
		});
		pack.addPackFile("BBDD");
		// what the shop shows: player faces, card art, the models of clothes
		pack.addPackFile("PlayersFront");
		pack.addPackFile("Cartas");
		pack.addPackFile("ModelsShop");
		// the effects of matches and of the team's level-up after one (experienciaEquipo)
		pack.addPackFile("Effects");
		pack.close();
	}

	/// <summary>
	/// Brings the menus back after a match; main then resumes the session.
	/// </summary>
	public static void goMain() {
		// the chest screen lets go of the shop's player faces
		StreamingDaemon.load("PlayersFront");
		newRoot.unloadAllMovies();
		newRoot.loadMovie("main", null, null);
	}
}

/*
 * Three tests drive the game's menus by the paths of their objects, built on the form and mini
 * prefixes, and then compare the texts on screen with the records the server side holds for the
 * account. Each test boots the client itself. The first boots twice, making a new Scene in
 * between, to check what a second start keeps. The extern alias server reaches the server
 * assembly's Data, and the test locks its all object while it clears a user's teams.
 */
extern alias server;

using UnityEngine;
using Xunit;

// Boot, log in, the team and the mode, options and help, a new team, the console: as the host runs them.
public class LoginTests : Scene
{
	/// <summary>
	/// Both prefixes end in a dot so that a control's name can be appended directly.
	/// </summary>
	const string form = "main.mcContenedor.login.", mini = "main.mcContenedor.miniCabecera.";

	[Fact]
	public void AWrongPasswordShowsItsErrorAndARememberedLoginAfterTheLicenceShowsTheTeams()
	{
		string u = account();
		boot();
		type(form + "txtUser", u);
		// The second attempt types the account's own name as the password, so this test relies on
		// that being accepted and on "x" being refused.
		type(form + "txtPass", "x");
		click(form + "botEntrar");
		Assert.Equal(newLocalization.getTextByID(10071), text("main.mcPopUp.txtTexto"));
		click("main.mcPopUp.botAceptar");

		type(form + "txtPass", u);
		// The check box is ticked before entering so that the login is remembered for the restart
		// checked below.
		click(form + "botCheck");
		click(form + "botEntrar");
		click("main.mcContenedorPopup.eula.botAceptar");
		Assert.Equal(user(u).nick.ToUpper(), text(mini + "txtNombreUsuario"));
		Assert.Equal(team(u).name, text(mini + "seleccionEQ.txtEquipo0"));
		// Accepting the licence stores today's date on the user in yyyyMMdd form.
		Assert.Equal(System.DateTime.Now.ToString("yyyyMMdd"), user(u).eula);

		// the next start fills the login in
		new Scene();
		// The new Scene stands for a restart. The user field must come back filled, and no licence
		// popup is clicked this time because it was already accepted.
		boot();
		Assert.Equal(u, text(form + "txtUser"));
		click(form + "botEntrar");
		shows(mini + "seleccionEQ");
		// The loading overlay must be gone once the team selector shows.
		Assert.False(find("main.mcLoading").visible);
	}

	[Fact]
	public void ANewTeamIsChosenThenHelpOptionsWithParentalControlAndTheModesOpen()
	{
		string u = account();
		// The teams are cleared under the lock on server::Data.all, so this login has no team and
		// must open the team creation popup.
		lock (server::Data.all)
			user(u).teams.Clear();
		boot();
		type(form + "txtUser", u);
		type(form + "txtPass", u);
		click(form + "botEntrar");
		click("main.mcContenedorPopup.eula.botAceptar");
		type("main.mcContenedorPopup.creaEQ1.txtNombre", "Nuevo " + u);
		type("main.mcContenedorPopup.creaEQ1.txtSobrenombre", "Nuevos");
		click("main.mcContenedorPopup.creaEQ1.botAceptar");
		Assert.Equal("Nuevo " + u, text(mini + "seleccionEQ.txtEquipo0"));
		Assert.Equal("Nuevo " + u, team(u).name);

		click(mini + "seleccionEQ.botEquipo0");
		shows(mini + "modalidadJuego");
		// Clicking the first team must make it Stats.currentTeam, matched by id with the server's
		// team.
		Assert.Equal(team(u).id, Stats.currentTeam.id);

		click(mini + "botAyuda");
		string help = popup("ayuda") + "wndTuto.";
		click(help + "botNext");
		// Next must move the tutorial window to frame 1. TrimEnd drops the trailing dot to name
		// the window itself.
		Assert.Equal(1, find(help.TrimEnd('.')).currentFrame);
		click(help + "botCerrar");

		click(mini + "botOpciones");
		string options = popup("opciones"), parental = options + "mcControlParental.";
		click(options + "botControlParental");
		// The passwords first differ, which must bring message 10110. Only after they match is the
		// SHA-1 of the password stored in parentalPass.
		type(parental + "txtNewPass", "clave");
		type(parental + "txtConfirmPass", "llave");
		click(parental + "botAceptar");
		Assert.Equal(newLocalization.getTextByID(10110), text("main.mcPopUp.txtTexto"));
		click("main.mcPopUp.botAceptar");
		type(parental + "txtConfirmPass", "clave");
		click(parental + "botAceptar");
		Assert.Equal(newCrypt.Sha1("clave"), PlayerPrefs.GetString("parentalPass"));
		// One click on the sound button, then accept, must store SFXVolume as 0. The default of 1
		// in GetFloat makes a missing key fail the check.
		click(options + "botSonido");
		click(options + "botAceptar");
		Assert.Equal(0f, PlayerPrefs.GetFloat("SFXVolume", 1f));

		click(mini + "modalidadJuego.botMultijugador");
		shows("main.mcContenedor.lobby.mcModuloSala0.botEntrar");
	}

	[Fact]
	public void TheConsoleShowsTheLogWithConfig2sServersAndF1HidesItAndTheMemoryOverlayShows()
	{
		boot();
		// The first Consola found supplies the renderer whose TextMesh holds the log and whose
		// enabled flag tells whether the console shows.
		Renderer console = ((Consola)UnityEngine.Object.FindObjectsOfType(typeof(Consola))[0]).renderer;
		until(() => console.GetComponent<TextMesh>().text.Contains(">>> Stats.baseURL 127.0.0.1:8080/GAME"));
		Assert.True(console.enabled);
		// One frame is run after F1 so the key is handled. The console must then be hidden and a
		// GUI label with "Currently allocated" drawn.
		Input.pressKey(KeyCode.F1);
		frame();
		Assert.False(console.enabled);
		Assert.Contains(GUI.labels, l => l.Contains("Currently allocated"));
	}
}

using UnityEngine;
using Xunit;

public class UiFrameworkTests : Scene
{
	[Fact]
	public void MovieFromItsViewRunsItsFramesTakesClicksAndGivesKeysToTheFocusedText()
	{
		Player.rethrow = true;
		if (newRoot.instance == null)
			new GameObject("ui").AddComponent<newRoot>();

		// ayudaGC's onFrame0 wires the page buttons and shows page 0 of wndTuto's 9 frames
		newCharacter loaded = null;
		newRoot.loadMovie("ayuda", delegate(newCharacter _movie) { loaded = _movie; }, null);
		Assert.IsType<ayudaGC>(loaded);
		Assert.Same(loaded, newRoot.root.getChildByName("ayuda"));
		newCharacter tuto = newRoot.root.getChildByName("ayuda.wndTuto");
		Assert.Equal(0, tuto.currentFrame);
		Assert.False(tuto.getChildByName("botPrev").visible);
		click(tuto.getChildByName("botNext"));
		Assert.Equal(1, tuto.currentFrame);
		Assert.True(tuto.getChildByName("botPrev").visible);

		// keys typed in a frame go to the clicked text, through its onKeyPress, which may drop them
		newRoot.loadMovie("login", null, null);
		newText user = newRoot.root.getChildByName("login.txtUser") as newText;
		string pressed = "";
		user.text = "";
		user.onKeyPress = delegate(newCharacter _this, ref char _key) { pressed += _key; return _key != '#'; };
		click(user);
		Assert.Same(user, newRoot.focus);
		Input.inputString = "an#a\b";
		Input.pressKey(KeyCode.Tab);
		Player.frame();
		Assert.Equal("an#a\b\t", pressed);
		Assert.Equal("an", user.text);

		// an unloaded movie goes on the next frame
		(loaded as newSprite).unloadMovie();
		Player.frame();
		Assert.Null(newRoot.root.getChildByName("ayuda"));
	}
}

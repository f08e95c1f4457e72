using System.Linq;
using UnityEngine;
using Xunit;

public class TeamRendererTests : Scene
{
	[Fact]
	public void CreateTeamBuildsEveryCataloguePlayersModel()
	{
		Player.rethrow = true;
		StreamingDaemon.load("BBDD");
		teamDescriptor team = new teamDescriptor(2, 1, Color.red, Color.white, Color.black, playerModelDescriptor.descriptors.Keys.ToArray());
		team.fake = false;
		foreach (teamDescriptor.playerDescriptor p in team.players) {
			// tattoo, shoes model 2, right armband and right wristband worn
			p.slots[0].id = 10;
			p.slots[6].id = 56; p.slots[6].uses = 3;
			p.slots[2].id = 80; p.slots[2].uses = 2;
			p.slots[4].id = 70; p.slots[4].uses = 1;
		}
		bool done = false;
		TeamRenderer.createTeam(team, true, delegate { done = true; });
		Player.frame();

		Assert.True(done);
		foreach (teamDescriptor.playerDescriptor p in team.players) {
			GameObject go = p.gameObject;
			Assert.Equal(p.modelDescriptor.model, go.name);
			Assert.Same(p, go.GetComponent<BasketPlayer>().descriptor);
			Assert.Equal("MU MT MS MM FM".IndexOf(go.name.Substring(0, 2)) / 3, go.GetComponent<BasketPlayer>().type);
			Assert.NotNull(go.animation);
			Assert.NotNull(p.texture);
			Assert.NotNull(p.front);
			Assert.Same(p.texture, go.transform.Find("body").renderer.materials[0].mainTexture);
			SkinnedMeshRenderer shoes = go.transform.Find("shoes").renderer as SkinnedMeshRenderer;
			Assert.Same(go.transform.Find("Bip01/Bip01 Pelvis/Bip01 R Thigh/Bip01 R Calf/Bip01 R Foot/Bip01 R Toe0"), shoes.bones[5]);
			Assert.False(go.active);
		}
	}
}

/*
 * Starts a new game and checks the opening screen: its two button labels, 100 fog pieces, the
 * six-vertex crowd mesh, and the opening camera moving along x over two seconds.
 */
using UnityEngine;
using Xunit;

public class StartTests {

	[Fact]
	public void TheGameStartsOnTheOpeningScreenWithItsSceneryRunning() {
		Play.NewGame();
		Assert.Equal("Play", Play.Shown("Opening/playButton/label"));
		Assert.Equal("Options", Play.Shown("Opening/optionsButton/label"));
		Assert.Equal(100, Commands.Find("Fog/fogRoot").transform.childCount);
		Assert.Equal(6, Commands.Find("ZombieCrowd").GetComponent<SkinnedMeshRenderer>().sharedMesh.vertexCount);
		Transform cam = Commands.Find("OpeningCamera").transform;
		float x = cam.position.x;
		Play.Do("wait 2");
		Assert.True(cam.position.x > x);
	}
}

using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PhysicsLandingTests : GameTest
{
	[Fact]
	public void DroppedBirdStopsSwingingAndLandsOnTheGroundOnce()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("DontDestroy");
		Run(0.1f);
		GameObject ground = new GameObject("Ground");
		ground.tag = "Ground";
		ground.transform.position = new Vector3(0, -3, 0);
		ground.AddComponent<BoxCollider2D>().size = new Vector2(4, 1);

		DropBase bird = MWPoolManager.Spawn("bird_red").GetComponent<DropBase>();
		List<LandingType> landings = new List<LandingType>();
		bird.OnLandingComplete = (b, other, type) => landings.Add(type);
		bird.Spawn();
		float x = bird.transform.position.x;
		Run(0.1f);
		Assert.NotEqual(x, bird.transform.position.x);

		bird.Drop();
		x = bird.transform.position.x;
		for (int i = 0; i < 90; i++)
		{
			EngineHost.Step();
			Assert.Equal(x, bird.transform.position.x);
			if (i == 17) Assert.Empty(landings);
		}
		Assert.Equal(-2.25f, bird.transform.position.y, 2);
		Assert.Equal(new[] { LandingType.Ground }, landings);
	}
}

using UnityEngine;
using Xunit;

/// <summary>
/// What the player sees of the world in a standalone game started by the host (MainScene): light
/// textures, the day cycle, the debug overlay and notifications.
/// </summary>
public class WorldViewTests : HostTest
{
	/// <summary>Red (0 to 1) of the light texture cell over a block.</summary>
	static float Light(string texture, int x, int y)
	{
		Vector4 at = Shader.GetGlobalVector("_LightPos");
		return ((Texture2D)Shader.GetGlobalTexture(texture)).GetPixel(x - (int)at.x, y - (int)at.y).r;
	}

	[Fact]
	public void LampLightsItsSurroundingsAndSkyIsDarkUnderAWall()
	{
		Start("MainScene", 300);
		World w = Game.Instance.World;
		w.SetBlockState(new BlockPos(-16, 0), Block.Registry["lamp"].DefaultState, SetMode.Default);
		for (int x = 5; x < 15; x++)
			w.SetBlockState(new BlockPos(x, 3, BlockLayer.BG), Block.Registry["stone"].DefaultState, SetMode.Default);
		Frames(3);
		Assert.True(Light("_LightLocalTex", -16, 0) > 0.5f);
		Assert.Equal(0, Light("_LightLocalTex", -16, 16));
		Assert.Equal(1, Light("_LightSkyTex", 0, -3));
		Assert.Equal(0, Light("_LightSkyTex", 10, -3));

		// A cell of the light window whose chunk is not generated yet holds the lamp's copy once, however many updates.
		int edge = 0;
		while (w.IsChunkGenerated(new ChunkPos(edge - 1, 0))) edge--;
		w.SetBlockState(new BlockPos(edge * 16, 8), Block.Registry["lamp"].DefaultState, SetMode.Default);
		LightChunkCache cache = new LightChunkCache { World = w, Pos = new ChunkPos(edge - 2, -1) };
		for (int i = 0; i < 3; i++)
			cache.Update();
		Assert.Single(cache.GetLights(new ChunkPos(edge - 1, 0)));
	}

	[Fact]
	public void FlashlightShinesWhereThePlayerAims()
	{
		Start("MainScene", 300);
		Tap("Alpha3");
		Aim(Game.Instance.Player.Position + new Vector2(6, 0));
		Frames(10);
		Assert.True(Light("_LightLocalTex", 6, 1) > 0.2f);
		Assert.Equal(0, Light("_LightLocalTex", 1, 6));
	}

	[Fact]
	public void MidnightDarkensTheSky()
	{
		Start("MainScene", 300);
		Assert.Equal(0, Shader.GetGlobalFloat("_NightFactor"));
		Assert.NotEqual(0, Camera.main.backgroundColor.b);
		typeof(Ticker).GetProperty("Ticks").SetValue(Game.Instance.Ticker, 12000L);
		Frames(5);
		Assert.Equal(0.875f, Shader.GetGlobalFloat("_NightFactor"), 3);
		Assert.Equal(0, Camera.main.backgroundColor.b);
	}

	[Fact]
	public void DiagShowsTheOverlayAndNotificationsClear()
	{
		Start("MainScene", 300);
		EntityPlayerClient p = (EntityPlayerClient)Game.Instance.Player;
		FontObject overlay = GameObject.Find("Debug").GetComponent<FontObject>();
		Tap("diag");
		Frames(15);
		Assert.Contains("Position", overlay.Text);
		Tap("diag2");
		Tap("diag3");
		Assert.True(Game.Instance.LightSystem.Debug.Show);
		Assert.False(p.HotbarPanel.Visible);
		Game.Instance.Notification.Text = "hello";
		Frames(60);
		FontObject notification = GameObject.Find("Notification").GetComponent<FontObject>();
		Assert.Equal("hello", notification.Text);
		Frames(480);
		Assert.Equal("", notification.Text);
		Input.Set("info", true);
		Frames(2);
		Assert.True(p.PlayerModel.NameText.Display);
	}
}

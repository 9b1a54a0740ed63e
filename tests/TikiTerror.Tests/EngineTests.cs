using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using elsavex.HighLevel;
using elsavex.HighLevel.GameEngine2D.Sprite;
using elsavex.HighLevel.Input;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using TikiTerror.Config;
using TikiTerror.Level.Tile;
using Xunit;

namespace TikiTerror.Tests
{
	/// <summary>
	/// The packaged data through the game's own loaders, and the engine rules the round rests on.
	/// </summary>
	public class EngineTests
	{
		[Fact]
		public void PackagedDataLoadsThroughTheGamesLoaders()
		{
			SavedUser.InitConfig();

			var level = GameplayConfigLookup.GetLevelConfig();
			Assert.NotEmpty(level.Segments);
			Assert.Equal(5, level.TutorialSegments.Count);
			Assert.NotNull(level.StartSegment);

			// The grids are read bottom up: their first line is the sheet's top row of tiles, y 3 of 4. There
			// tile 1 is the lava floor, tile 2 the spike floor, tile 3 the tunnel ceiling, tile 0 plain ground.
			var tileset = AssetMappingLookup.GetTilesetDescriptorByName("jungle");
			TilesetDataVO data = TilesetDataParser.ParseTilesetData(XDocument.Load(tileset.TileDataPath));
			Assert.True(data.KillTiles[1, 3] && data.LavaPitTiles[1, 3] && !data.SpikePitTiles[1, 3]);
			Assert.True(data.KillTiles[2, 3] && data.SpikePitTiles[2, 3]);
			Assert.True(data.TunnelTiles[3, 3] && !data.KillTiles[3, 3]);
			Assert.False(data.KillTiles[0, 3] || data.TunnelTiles[0, 3] || data.KillTiles[1, 0]);

			var lava = SpriteAnimationParser.ParseAtlas(XDocument.Load("/Application/assets/sprites/lava.xml"), "/Application/assets/");
			Assert.Equal(3, lava["lava_open"].Frames.Length);
			var beast = SpriteAnimationParser.ParseAtlas(SpriteAtlasManager.AddAtlas("/Application/assets/sprites/environment_beast.xml", "/Application/assets/"));
			Assert.Contains("beast_boar", beast.Keys);
		}

		[Fact]
		public void SwipesAreToldApartByDirectionAndLength()
		{
			SavedUser.InitConfig();
			TouchManager touches = TouchManager.Instance;
			touches.Initialize(new GraphicsContext());
			touches.Config = GameplayConfigLookup.GetTouchManagerConfig();
			touches.Enabled = true;
			var swipes = new List<SwipeGestureVO.Direction>();
			touches.OnSwipe = vo => swipes.Add(vo.type);
			var taps = new List<float>();
			touches.OnTapDown = vo => taps.Add(vo.worldPositionOnDown.X);
			touches.OnTapUp = vo => taps.Add(vo.worldPositionOnDown.X);
			elsavex.Util.StopWatchUtil.StopWatch.Start();

			HostInput.Enqueue("tap 480 300\nwait 5\nswipe 100 300 500 300\nwait 5\nswipe 400 100 400 450\nwait 5\nswipe 500 300 100 300\nwait 5\nswipe 100 300 120 300\nwait 5");
			for (int frame = 0; frame < 200; frame++)
			{
				SystemEvents.CheckEvents();
				touches.ProcessTouchData(Touch.GetData(0));
				Thread.Sleep(17);
			}
			touches.Enabled = false;

			// Right to left is no swipe of its own, and a short one is none at all.
			Assert.Equal(new[] { SwipeGestureVO.Direction.LEFT_TO_RIGHT, SwipeGestureVO.Direction.TOP_TO_BOTTOM }, swipes);
			// A tap released before the tap detection delay still taps, down and up.
			Assert.Equal(2, taps.Count(x => x == 480));
		}

		[Fact]
		public void AnimationStepsItsFramesOnTheDirectorClock()
		{
			if (Director.Instance == null)
				Director.Initialize(500, 400, new GraphicsContext());
			var scene = new Scene();
			Director.Instance.RunWithScene(scene, true);
			var open = SpriteAnimationParser.ParseAtlas(XDocument.Load("/Application/assets/sprites/lava.xml"), "/Application/assets/")["lava_open"];
			var sprite = new SpriteAnimated();
			scene.AddChild(sprite.Display);
			sprite.SetAnimation(open);
			sprite.Play();

			// One second of frames steps a 24 fps animation 24 times, one frame at a time, wrapping at its end.
			int steps = 0, last = 0;
			for (int frame = 0; frame < 60; frame++)
			{
				Director.Instance.Update();
				steps += (sprite.CurrentFrameIndex - last + open.Frames.Length) % open.Frames.Length;
				last = sprite.CurrentFrameIndex;
			}

			Assert.InRange(steps, 23, 24);
		}
	}
}

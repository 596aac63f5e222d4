/*
 * Plays each scene through the host's text commands and checks what a player would see, from the
 * menu and tutorial through a game of Min3 to its end screens and demo scenes. Each test inherits
 * Play, so it starts from a reset engine with its own captured log and prefs file, and Load seeds
 * Random so layouts repeat. Blocks are numbered ten times the row (z) plus the column (x), plus
 * 100 for each layer down, so the cell at (5.5, 5.5) holds block 55 with 155 below it.
 */
using System;
using System.IO;
using System.Linq;
using _framework.games.objects;
using UnityEngine;
using Xunit;

namespace MisterMiner.Tests
{
	// One test for each job in the jobs list, run from its scene as the host runs it.
	public class JobTests : Play
	{
		[Fact]
		public void MainMenu_HoverCreditsAndStartLoadTheGame()
		{
			Load("MainMenu");
			AudioSource music = GameObject.Find("Manager").audio;
			UILabel title = GameObject.Find("title").GetComponent<UILabel>();
			UILabel start = GameObject.Find("btnStart").transform.Find("Label").GetComponent<UILabel>();
			UILabel fendario = GameObject.Find("fendario").GetComponent<UILabel>();
			Run("frames 90", "point btnStart");
			Assert.True(music.isPlaying);
			Assert.NotEqual(Color.white, title.color);
			Assert.Equal(Color.white, start.color);
			// The click goes to fendario, the object pointed at last, and its link shows only in
			// the log because the stub's OpenURL writes it there.
			Run("point fendario", "click");
			Assert.Equal(Color.red, start.color);
			Assert.Equal(Color.white, fendario.color);
			Assert.Contains("OpenURL: https://twitter.com/fendario", Log);
			Run("point btnStart");
			Assert.Equal(new Color(0, 223 / 255f, 1), fendario.color);
			// After the click on Start, MainMenu stays for 85 frames; within five more, Min3 has
			// replaced it and the menu music has stopped.
			Run("click", "frames 85");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Run("frames 5");
			Assert.False(music.isPlaying);
			Assert.Equal("Min3", Application.loadedLevelName);
		}

		/// <summary>
		/// The movie reports its end within 185 frames, yet the menu comes only within the 32
		/// frames after that.
		/// </summary>
		[Fact]
		public void Tutorial_MoviePlaysThenTheMenuLoads()
		{
			Load("min3-tutorial");
			TutorialVideo video = GameObject.Find("TutorialVideo").GetComponent<TutorialVideo>();
			Run("frames 60");
			Assert.True(video.tutorialMovie.isPlaying);
			Assert.True(video.audio.isPlaying);
			Assert.Contains("audio: tutorial-sound", Log);
			Run("frames 125");
			Assert.Contains("movie finished", Log);
			Assert.Equal("min3-tutorial", Application.loadedLevelName);
			Run("frames 32");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}

		[Fact]
		public void Loading_LoadsTheGame()
		{
			Load("Loading");
			Run("frames 1");
			Assert.Equal("Min3", Application.loadedLevelName);
		}

		/// <summary>
		/// Two frames in, the grid holds two layers of 100 blocks with only the top one active. By
		/// 130 frames, the wait StartGame uses, the intro has ended: GO! shows, the camera follows,
		/// the fade is gone and the miner stands at (5, 0.5, 5), where blocks 44, 45, 54 and 55
		/// meet.
		/// </summary>
		[Fact]
		public void GameStart_GridGroundCameraAndControl()
		{
			Load("Min3");
			Run("frames 2");
			MisterMinerPrototype mm = MisterMinerPrototype.Instance;
			Assert.Equal(200, mm.Blocks.Count);
			Assert.Equal(100, mm.Blocks.Count(b => b.activeSelf));
			Assert.Equal(8, UnityEngine.Object.FindObjectsOfType(typeof(BoxCollider)).Count(c => ((Component)c).tag == "walls"));
			Assert.Equal(MisterMinerPrototype.CameraStates.OverheadStart, MisterMinerPrototype.CurrentCameraState);
			Assert.True(CameraFade.Instance.alpha > 0.9f);
			Assert.Equal("GET READY", Text("message"));
			Assert.False(Miner_Controller.Instance.isPlayerEnabled);
			Run("frames 128");
			Assert.Equal("GO!", Text("message"));
			Assert.Equal(MisterMinerPrototype.CameraStates.PlayerFollow, MisterMinerPrototype.CurrentCameraState);
			Assert.True(Miner_Controller.Instance.isPlayerEnabled);
			Assert.Equal(0f, CameraFade.Instance.alpha);
			Assert.Equal(new Vector3(5, 0.5f, 5), Miner.transform.position);
			Assert.True(Camera.mainCamera.audio.isPlaying);
			Assert.Equal("10", Text("RemainingDisplay"));
		}

		/// <summary>
		/// Thirty frames of full right input move the miner about one unit, x 5 to 6, checked to
		/// one decimal. After the jump it is back on the top layer at y 0.5, and 300 more frames of
		/// right input stop it at x 9.7, inside the grid's right edge at 10.
		/// </summary>
		[Fact]
		public void Moving_WalksJumpsLandsAndStopsAtTheGround()
		{
			StartGame();
			Run("axis Horizontal 1", "frames 30");
			Assert.Equal(6f, Miner.transform.position.x, 1);
			Assert.True(Miner.animation.IsPlaying("mc-run"));
			Run("axis Horizontal 0", "down Z", "frames 10");
			Assert.True(Miner.transform.position.y > 1);
			Assert.True(Miner.animation.IsPlaying("mc-jump"));
			Run("up Z", "frames 80");
			Assert.True(Miner_Motor.Instance.characterController.isGrounded);
			Assert.Equal(0.5f, Miner.transform.position.y, 3);
			Run("axis Horizontal 1", "frames 300");
			Assert.Equal(9.7f, Miner.transform.position.x, 3);
			Assert.True((GameObject.Find("minerLight").transform.position - Miner.transform.position).magnitude < 1.5f);
		}

		/// <summary>
		/// Blocks 56 to 58 take block 55's type, so mining 55 and walking right with X held makes a
		/// chain of four over 92 frames. Releasing X scores 400 and bounces the miner; 70 frames
		/// later the four blocks are gone, leaving four debris pieces spread over the names debris0
		/// to debris6.
		/// </summary>
		[Fact]
		public void Mining_AChainOfFourScoresBouncesAndBreaksWithDebris()
		{
			MisterMinerPrototype mm = StartGame();
			int type = mm.BlockBlockTypesDict[mm.Blocks[55]];
			for (int i = 56; i <= 58; i++) mm.BlockBlockTypesDict[mm.Blocks[i]] = type;
			StandOn(5, 5);
			Run("down X", "frames 2");
			Assert.True(Miner.animation.IsPlaying("mc-strike"));
			Assert.Equal(1, ActiveCount("highlight"));
			Assert.Contains("audio: mine-block", Log);
			Run("axis Horizontal 1", "frames 92", "axis Horizontal 0", "frames 2");
			Assert.Equal(4, mm.BlockChain.Count);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)), t => ((TextMesh)t).text == "x2");
			Run("up X", "frames 1");
			Assert.Equal(400, Score);
			Assert.Equal(0, ActiveCount("highlight"));
			Assert.True(Miner_Motor.Instance.MoveVector.y > 3);
			Run("frames 70");
			Assert.True(Enumerable.Range(55, 4).All(i => !mm.EnabledBlockList[i]));
			Assert.Equal(4, Enumerable.Range(0, 7).Sum(t => ActiveCount("debris" + t)));
		}

		[Fact]
		public void LayerClear_TheLayerFallsAwayAndTheNextShows()
		{
			// Seed 57134 lays out a top layer that the run along row 5 from column 0 clears;
			// RuleTests shows that the run from column 1 falls one block short.
			MisterMinerPrototype mm = StartGame(57134);
			StandOn(0, 5);
			Run("down X", "frames 2", "axis Horizontal 1", "frames 275", "axis Horizontal 0", "up X", "frames 300");
			Assert.Equal(0, (Score - 4000) % 150);
			Assert.Equal(1, Ui.linesCleared);
			Assert.Equal("1m", Text("DepthDisplay"));
			Assert.Equal("LEVEL CLEAR!", Text("message"));
			// The cleared top layer is disabled, the second layer (100 to 199) is now the active
			// one, and a third of 100 blocks (200 to 299) is made but kept hidden.
			Assert.True(mm.EnabledBlockList.Take(100).All(b => !b));
			Assert.Equal(-11.5f, GameObject.Find("terrainMT").transform.position.y);
			Assert.NotEqual(MinerBlocks.Instance.GroundColors[0], MinerBlocks.Instance.MATERIAL_SURROUND.color);
			Assert.Equal(10, Field<int>(mm, "blockThreshold"));
			Assert.Equal(300, mm.Blocks.Count);
			Assert.Equal(100, Enumerable.Range(100, 100).Count(i => mm.Blocks[i].activeSelf));
			Assert.Equal(0, Enumerable.Range(200, 100).Count(i => mm.Blocks[i].activeSelf));
			Assert.Equal(0, EnemyManager.Instance.EnemyCounter);
		}

		[Fact]
		public void Gems_BounceArePickedUpAndGoAfterSevenSeconds()
		{
			MisterMinerPrototype mm = StartGame();
			int type = mm.BlockBlockTypesDict[mm.Blocks[55]];
			mm.BlockBlockTypesDict[mm.Blocks[56]] = mm.BlockBlockTypesDict[mm.Blocks[57]] = type;
			StandOn(5, 5);
			Run("down X", "frames 2", "axis Horizontal 1", "frames 62", "axis Horizontal 0", "up X", "frames 10");
			GameObject gem = GameObject.Find("gem");
			float floor = gem.transform.position.y;
			Run("frames 10");
			Assert.True(gem.transform.position.y > floor + 0.3f);
			Run("frames 60");
			// The chain of three from 55 to 57 scores 150, as in RuleTests, and the gem the miner
			// walks into adds 150 more; the two gems left vanish within 420 further frames.
			Assert.Equal(150 + 150, Score);
			Assert.Contains("audio: pickup", Log);
			Assert.Equal(1, ActiveCount("pickupFX"));
			Assert.Equal(2, ActiveCount("gem"));
			Run("frames 420");
			Assert.Equal(0, ActiveCount("gem"));
		}

		[Fact]
		public void Creepers_ComeFromACornerChaseHurtAndExplode()
		{
			StartGame();
			EnemyManager.Instance.onLineClear(0, 1);
			Creeper creeper = (Creeper)UnityEngine.Object.FindObjectsOfType(typeof(Creeper))[0];
			Assert.Contains(creeper.transform.position.x, new[] { 0.5f, 9.5f });
			Assert.Contains(creeper.transform.position.z, new[] { 0.5f, 9.5f });
			// It has closed to within 2.5 of the miner after 300 frames, still at y 0.5, and
			// within 250 more it has hit the miner and removed itself.
			Run("frames 300");
			Assert.True((creeper.transform.position - Miner.transform.position).magnitude < 2.5f);
			Assert.Equal(0.5f, creeper.transform.position.y, 2);
			Run("frames 250");
			Assert.Contains("EnemyManager >> enemy has hit player", Log);
			Assert.False(creeper.gameObject.activeSelf);
			Assert.Equal(0, EnemyManager.Instance.EnemyCounter);
			Assert.Equal(0, Ui.health);
		}

		[Fact]
		public void Explosion_HurtsTheMinerAndBreaksBlocksInBands()
		{
			MisterMinerPrototype mm = StartGame();
			// On top of block 55, beside the miner, which stands where 44, 45, 54 and 55 meet.
			mm.CreateExplosion(new Vector3(5.5f, 0.5f, 5.5f), 1.5f, true);
			Assert.Equal(2, Ui.health);
			Assert.True(Miner_Controller.Instance.IsBeingFlung);
			Assert.Equal(50, UnityEngine.Object.FindObjectsOfType(typeof(ParticleEmitter)).Sum(p => ((ParticleEmitter)p).particleCount));
			// Bands are thirds of the radius from the blast: the block and its four sides at once, the
			// corners half a second later, then the blocks two away that the sphere only touches.
			Assert.Equal(new[] { 45, 54, 55, 56, 65 }, Enumerable.Range(0, 100).Where(i => !mm.EnabledBlockList[i]));
			Run("frames 31");
			Assert.Equal(new[] { 44, 45, 46, 54, 55, 56, 64, 65, 66 }, Enumerable.Range(0, 100).Where(i => !mm.EnabledBlockList[i]));
			// Last come the four blocks two away along the row and column: 55 ± 20 gives 35 and
			// 75, and 55 ± 2 gives 53 and 57.
			Run("frames 40");
			Assert.Equal(new[] { 35, 44, 45, 46, 53, 54, 55, 56, 57, 64, 65, 66, 75 }, Enumerable.Range(0, 100).Where(i => !mm.EnabledBlockList[i]));
			Assert.Contains("audio: block-explode", Log);
		}

		[Fact]
		public void DamageAndGameOver_FlungMinerLandsThenTimeRunsOut()
		{
			MisterMinerPrototype mm = StartGame();
			// A hit with direction (1, 0, 0) costs one of the three health and flings the miner,
			// who is grounded again within 90 frames.
			mm.notifyPlayerHit(new Vector3(1, 0, 0));
			Assert.Equal(2, Ui.health);
			Assert.True(Miner_Controller.Instance.IsBeingFlung);
			Run("frames 90");
			Assert.False(Miner_Controller.Instance.IsBeingFlung);
			Assert.True(Miner_Motor.Instance.characterController.isGrounded);
			// Hit in the air, the miner lands once: one dust cloud for each hit.
			Run("down Z", "frames 10", "up Z");
			mm.notifyPlayerHit(new Vector3(1, 0, 0));
			Run("frames 120");
			Assert.False(Miner_Controller.Instance.IsBeingFlung);
			Assert.Equal(2, ActiveCount("dustCloud"));
			// With no mining the time runs out within 2400 frames: health reaches 0, the zero
			// result lands in the prefs file as the stub's key=value lines and goes out as depth
			// 0, and the game runs below half speed until a click returns to the menu.
			Run("frames 2400");
			Assert.Equal(0, Ui.health);
			Assert.True(GameObject.Find("GameOverLabel").GetComponent<UILabel>().enabled);
			Assert.Equal("0", Text("FinalScoreDisplay"));
			Assert.Equal(new[] { "Score=0", "Depth=0" }, File.ReadAllLines(prefs));
			Assert.Equal(0, KongregateBridge.Submitted["depth"].Last());
			Assert.True(Time.timeScale < 0.5f);
			Run("click", "frames 1");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}

		[Fact]
		public void Cameras_FollowThenFirstPersonTurnsTheMinerThenFollowAgain()
		{
			StartGame();
			Run("frames 120");
			Assert.True(Camera.mainCamera.transform.position.z < Miner.transform.position.z - 1);
			// Holding LeftShift switches cameras only after a while: at 20 frames the camera still
			// follows, and 20 later, with horizontal input 1.5, it is first person and the miner
			// faces 90 degrees.
			Run("down LeftShift", "frames 20");
			Assert.Equal(MisterMinerPrototype.CameraStates.PlayerFollow, MisterMinerPrototype.CurrentCameraState);
			Run("frames 20", "axis Horizontal 1.5", "frames 60", "axis Horizontal 0");
			Assert.Equal(MisterMinerPrototype.CameraStates.FirstPerson, MisterMinerPrototype.CurrentCameraState);
			Assert.Equal(90f, Miner.transform.eulerAngles.y, 0);
			Run("up LeftShift", "frames 120");
			Assert.Equal(MisterMinerPrototype.CameraStates.PlayerFollow, MisterMinerPrototype.CurrentCameraState);
			Assert.Equal(1, MisterMinerPrototype.Instance.CameraGameAreaOffsetAngleFactor);
			Assert.True(Camera.mainCamera.transform.position.x < Miner.transform.position.x - 1);
		}

		[Fact]
		public void Hud_TimeBarScoreMessagesAndTutorialText()
		{
			StartGame();
			UISlider bar = GameObject.Find("TimeProgressBar").GetComponent<UISlider>();
			float full = bar.sliderValue;
			Run("frames 60");
			// Sixty frames drain 0.02 of the bar, and onDestroyBlocks(0, 4, 5) puts back 0.08.
			Assert.Equal(full - 0.02f, bar.sliderValue, 3);
			Ui.onDestroyBlocks(0, 4, 5);
			Run("frames 1");
			Assert.Equal(full - 0.02f + 0.08f, bar.sliderValue, 2);
			// The score display counts up: it shows 80 one frame after a 400-point award and 400
			// within 90 frames.
			Assert.Equal("80", Text("ScoreDisplay"));
			Assert.False(Ui.tutorialText.activeSelf);
			Ui.displayMessage("HELLO", 1);
			Run("frames 90");
			Assert.Equal("400", Text("ScoreDisplay"));
			Assert.Equal("SCORE:  400", Ui.TxtScore.text);
			Assert.Equal("HEALTH: 3", Ui.TxtHealth.text);
			Assert.Equal("LINES:  0", Ui.TxtLines.text);
			Assert.Equal("HELLO", Text("message"));
			Assert.False(GameObject.Find("message").GetComponent<ColorCycleUILabel>().CycleColors);
			Assert.InRange(GameObject.Find("message").GetComponent<UILabel>().color.a, 0.3f, 0.8f);
		}

		[Fact]
		public void Sound_MusicOnTheCameraAndTheJump()
		{
			StartGame();
			Assert.True(Camera.mainCamera.audio.isPlaying);
			Assert.Contains("audio: secondary-music", Log);
			Run("down Z", "frames 1");
			Assert.Contains("audio: jump", Log);
		}

		[Fact]
		public void GameComplete_ShowsTheSavedResultAndTheTypedName()
		{
			// The result is saved before GameComplete loads; the scene shows the depth with an m
			// and typed letters in capitals.
			File.WriteAllText(prefs, "Score=4150\nDepth=3\n");
			Load("GameComplete");
			Run("frames 1", "type miner");
			Assert.Equal("4150", Text("FinalScoreDisplay"));
			Assert.Equal("3m", Text("FinalDepthDisplay"));
			Assert.Equal("MINER", Text("PlayerNameInput"));
		}

		[Fact]
		public void Scoreoid_SendScoreLogsTheAnswerOrTheError()
		{
			ScoreoidServer server = new ScoreoidServer();
			// UNITY_WWW_HOST points the WWW stub's posts at the local server; once that server
			// stops, the next send logs an error.
			Environment.SetEnvironmentVariable("UNITY_WWW_HOST", server.Address);
			try
			{
				Load("GameComplete");
				Run("frames 1", "send DIGGER 4150", "frames 1");
				Assert.Contains("WWW Ok!", Log);
				Assert.Contains("username=\"DIGGER\" score=\"4150\"", Log);
				server.Stop();
				Run("send DIGGER 1", "frames 1");
				Assert.Contains("WWW Error: ", Log);
			}
			finally
			{
				server.Stop();
				Environment.SetEnvironmentVariable("UNITY_WWW_HOST", null);
			}
		}

		[Fact]
		public void Powerups_SpinAndArePickedUp()
		{
			StartGame();
			GameObject dynamite = GameObject.Find("dynamite");
			Vector3 side = dynamite.transform.rotation * new Vector3(1, 0, 0);
			Run("frames 30");
			Assert.Equal(15f, (float)Math.Acos(Vector3.Dot(side, dynamite.transform.rotation * new Vector3(1, 0, 0))) * Mathf.Rad2Deg, 1);
			// At (0.5, 0.6, 9.5) the miner picks the dynamite up within two frames: the destroyed
			// object tests false, as Unity objects do, and 150 points are added.
			Miner.transform.position = new Vector3(0.5f, 0.6f, 9.5f);
			Run("frames 2");
			Assert.False(dynamite);
			Assert.Equal(150, Score);
		}

		[Fact]
		public void TerrainDemo_LaysPatchesAndLocksTheCursor()
		{
			TerrainPatch.Patches = null;
			Screen.lockCursor = false;
			Load("TerrainDemo");
			Run("frames 1");
			Assert.Equal(9, TerrainPatch.Patches.Count);
			Assert.Equal(9, ActiveCount("Mesh"));
			Assert.True(Screen.lockCursor);
			Run("down Escape", "frames 1", "up Escape", "frames 1");
			Assert.False(Screen.lockCursor);
			TerrainPatch.Patches[0].Destroy();
			Run("frames 1");
			Assert.Equal(8, TerrainPatch.Patches.Count);
			Assert.Equal(8, ActiveCount("Mesh"));
		}

		[Fact]
		public void CardTest_PointRaisesLeaveLowersClickFlips()
		{
			Load("MinerCardTest");
			Transform card = GameObject.Find("card1").transform;
			// Pointing raises card1 to 0.4 within 60 frames; a click flips it 180 degrees about z,
			// and pointing at card2 lowers it again.
			Run("frames 1", "point card1", "frames 60");
			Assert.Equal(0.4f, card.position.y, 2);
			Run("click", "frames 60", "point card2", "frames 60");
			Assert.Equal(180f, card.eulerAngles.z, 0);
			Assert.Equal(0f, card.position.y, 2);
		}

		[Fact]
		public void TouchWrapper_EmptyFromAPositionAndFromATouch()
		{
			// A wrapper made with nothing is inactive, one from a position or a moving touch is
			// active, and Reset makes it inactive with fingerId -1.
			Assert.False(new VCTouchWrapper().Active);
			Assert.True(new VCTouchWrapper(new Vector2(3, 4)).Active);
			VCTouchWrapper touch = new VCTouchWrapper(new Touch { fingerId = 2, phase = TouchPhase.Moved, position = new Vector2(1, 1) });
			Assert.True(touch.Active && touch.visited);
			touch.Reset();
			Assert.False(touch.Active);
			Assert.Equal(-1, touch.fingerId);
		}

		[Fact]
		public void GameResources_SurvivesSceneLoads()
		{
			// GameResources keeps both its object and its static Score through btnQuit's reload of
			// MainMenu.
			Load("MainMenu");
			Run("frames 1");
			GameObject resources = GameObject.Find("GameResources");
			GameResources.Score = 77;
			Run("point btnQuit", "click", "frames 1");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.True(resources);
			Assert.Equal(77, GameResources.Score);
		}
	}
}

/*
 * Checks single rules of the game, either by calling the managers directly or through short input
 * runs, including chains that break or meet blocks already gone, progress-based counts, and the
 * edges of the HUD, name entry, terrain and touch code. Each test inherits Play, so it starts from
 * a reset engine with its own log, its own prefs file and a seeded Random.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using _framework.games.objects;
using UnityEngine;
using Xunit;

namespace MisterMiner.Tests
{
	// The rules, branches and error paths that the jobs rest on.
	public class RuleTests : Play
	{
		/// <summary>
		/// By the second argument: 1 scores 50 and shows the warning, 2 scores 150 and leaves
		/// Counter alone, 5 scores 900, shows +750PTS and adds 12 to Counter, and 10 pushes Counter
		/// to its cap of 100.
		/// </summary>
		[Fact]
		public void ComboScoreAndTime_SingleBlocksWarnChainsMultiplyAndTimeIsCapped()
		{
			StartGame();
			float counter = Field<float>(Ui, "Counter");
			Assert.Equal(50f, Ui.onDestroyBlocks(0, 1, 5));
			Assert.True(Ui.txtWarning.activeSelf && Ui.txtWarningKey.activeSelf);
			Assert.Equal(150f, Ui.onDestroyBlocks(0, 2, 5));
			Assert.Equal(counter, Field<float>(Ui, "Counter"));
			Assert.Equal(900f, Ui.onDestroyBlocks(0, 5, 5));
			Assert.Equal("+750PTS", Ui.LastScore);
			Assert.Equal(counter + 12, Field<float>(Ui, "Counter"));
			Ui.onDestroyBlocks(0, 10, 5);
			Assert.Equal(100f, Field<float>(Ui, "Counter"));
			Run("frames 125");
			Assert.False(Ui.txtWarning.activeSelf);
		}

		[Fact]
		public void MissHit_OnlyTheThirdHitOnOneBlockDestroysIt()
		{
			MisterMinerPrototype mm = StartGame();
			StandOn(5, 5);
			// Two quick hits on block 55 leave it standing and score nothing; the third breaks it
			// as a single block, for 50 and the warning, and a single block drops no gem.
			Run("down X", "frames 1", "up X", "frames 1", "down X", "frames 1", "up X", "frames 30");
			Assert.True(mm.EnabledBlockList[55]);
			Assert.Equal(0, Score);
			Run("down X", "frames 1", "up X", "frames 1");
			Assert.False(mm.EnabledBlockList[55]);
			Assert.Equal(50, Score);
			Assert.True(Ui.txtWarning.activeSelf);
			Run("frames 30");
			Assert.Equal(0, ActiveCount("gem"));
		}

		[Fact]
		public void BrokenChain_AnotherTypeEndsItWithoutBounceOrGems()
		{
			MisterMinerPrototype mm = StartGame();
			int type = mm.BlockBlockTypesDict[mm.Blocks[55]];
			mm.BlockBlockTypesDict[mm.Blocks[56]] = mm.BlockBlockTypesDict[mm.Blocks[57]] = type;
			// Block 58 gets the next type, wrapped into 0 to 3 by % 4 (type 3 becomes 0), so the
			// chain stops at three: 150 points, no bounce, 58 left standing and no gems.
			mm.BlockBlockTypesDict[mm.Blocks[58]] = (type + 1) % 4;
			StandOn(5, 5);
			Run("down X", "frames 2", "axis Horizontal 1", "frames 92", "axis Horizontal 0");
			Assert.False(mm.MineAction);
			Assert.Equal(150, Score);
			Assert.True(Miner_Motor.Instance.MoveVector.y <= 0);
			Run("frames 60");
			Assert.True(Enumerable.Range(55, 3).All(i => !mm.EnabledBlockList[i]));
			Assert.True(mm.EnabledBlockList[58]);
			Assert.Equal(0, ActiveCount("gem"));
		}

		[Fact]
		public void Z_CancelsTheMineAction()
		{
			MisterMinerPrototype mm = StartGame();
			StandOn(5, 5);
			Run("down X", "frames 2");
			Assert.True(mm.MineAction);
			Run("down Z", "frames 1");
			Assert.False(mm.MineAction);
		}

		[Fact]
		public void LayerThreshold_ClearsOnlyPastItAndThenRises()
		{
			MisterMinerPrototype mm = StartGame(57134);
			StandOn(1, 5);
			// With seed 57134 the run from column 1 leaves one block and no line clears; three
			// hits on column 0 then clear the layer and set the threshold to 10.
			Run("down X", "frames 2", "axis Horizontal 1", "frames 250", "axis Horizontal 0", "up X", "frames 200");
			Assert.Equal(0, Ui.linesCleared);
			Assert.Equal(1, Ui.blocksRemaining);
			StandOn(0, 5);
			Run("down X", "frames 1", "up X", "frames 1", "down X", "frames 1", "up X", "frames 1", "down X", "frames 1", "up X", "frames 30");
			Assert.Equal(1, Ui.linesCleared);
			Assert.Equal(10, Field<int>(mm, "blockThreshold"));
		}

		[Fact]
		public void RandomBlockType_RangeGrowsWithLinesCleared()
		{
			Load("Min3");
			Run("frames 1");
			// In the pairs shown, the highest type drawn rises by one at 4, 7 and 10 lines
			// cleared; 300 seeded draws reach both ends of each range.
			foreach (int[] linesAndMax in new[] { new[] { 3, 3 }, new[] { 4, 4 }, new[] { 6, 4 }, new[] { 7, 5 }, new[] { 9, 5 }, new[] { 10, 6 } })
			{
				Ui.linesCleared = linesAndMax[0];
				List<int> types = Enumerable.Range(0, 300).Select(i => (int)MinerBlocks.getRandomBlockType()).ToList();
				Assert.Equal(0, types.Min());
				Assert.Equal(linesAndMax[1], types.Max());
			}
		}

		[Fact]
		public void CreateCreeper_CornersAndQuantityByLevel()
		{
			StartGame();
			EnemyManager enemies = EnemyManager.Instance;
			enemies.CreateCreeper(4);
			HashSet<Vector3> corners = new HashSet<Vector3>(UnityEngine.Object.FindObjectsOfType(typeof(Creeper)).Select(c => ((Creeper)c).transform.position));
			Assert.Equal(4, corners.Count);
			Assert.All(corners, c => Assert.True((c.x == 0.5f || c.x == 9.5f) && (c.z == 0.5f || c.z == 9.5f) && c.y == 5));
			enemies.CreateCreeper(0);
			enemies.CreateCreeper(9);
			Assert.Equal(9, enemies.EnemyCounter);
			// Creepers added for one line clear, by level: 0 brings none, 5 one, 6 two, 11 three
			// and 16 four.
			foreach (int[] levelAndCount in new[] { new[] { 0, 0 }, new[] { 5, 1 }, new[] { 6, 2 }, new[] { 11, 3 }, new[] { 16, 4 } })
			{
				int before = enemies.EnemyCounter;
				enemies.onLineClear(0, levelAndCount[0]);
				Assert.Equal(levelAndCount[1], enemies.EnemyCounter - before);
			}
		}

		[Fact]
		public void KillEnemiesWithinArea_RadiusOneAndTenGemsForTheSameTypeButDirt()
		{
			StartGame();
			EnemyManager enemies = EnemyManager.Instance;
			// The second creeper is 0.8 from the centre (2, 5, 2), so it falls inside radius 1
			// with the first, while the one at (7, 5, 7) lies far outside; each gold creeper
			// killed gives 100 points and ten gems.
			enemies.CreateCreeper(new Vector3(2, 5, 2));
			enemies.CreateCreeper(new Vector3(2.8f, 5, 2));
			enemies.CreateCreeper(new Vector3(7, 5, 7));
			Creeper[] creepers = UnityEngine.Object.FindObjectsOfType(typeof(Creeper)).Cast<Creeper>().ToArray();
			creepers[0].blockType = creepers[1].blockType = BM.GOLD;
			creepers[2].blockType = BM.DIRT;
			enemies.KillEnemiesWithinArea(new Vector3(2, 5, 2), 1, BM.GOLD);
			Assert.Equal(new[] { false, false, true }, creepers.Select(c => c.gameObject.activeSelf));
			Assert.Equal(200, Score);
			Assert.Equal(20, ActiveCount("gem"));
			enemies.KillEnemiesWithinArea(new Vector3(7, 5, 7.5f), 1, BM.DIRT);
			Assert.Equal(0, enemies.EnemyCounter);
			Assert.Equal(20, ActiveCount("gem"));
		}

		[Fact]
		public void Health_OneSpritePerValueAndGameOverAtNone()
		{
			MisterMinerPrototype mm = StartGame();
			List<GameObject> sprites = Field<List<GameObject>>(Ui, "HealthSprites");
			// The four sprites stand for health 0 to 3: after one hit only index 2 shows, after
			// three only index 0, along with the game-over label; GameOver then drops health to -1
			// and hides every sprite.
			Ui.onPlayerHit(Vector3.zero);
			Assert.Equal(new[] { false, false, true, false }, sprites.Select(s => s.activeSelf));
			Assert.False(GameObject.Find("GameOverLabel").GetComponent<UILabel>().enabled);
			Ui.onPlayerHit(Vector3.zero);
			Ui.onPlayerHit(Vector3.zero);
			Assert.Equal(new[] { true, false, false, false }, sprites.Select(s => s.activeSelf));
			Assert.True(GameObject.Find("GameOverLabel").GetComponent<UILabel>().enabled);
			mm.GameOver();
			Assert.Equal(MisterMinerPrototype.CameraStates.Die, MisterMinerPrototype.CurrentCameraState);
			Assert.Equal(Miner_Controller.CharacterStates.DEAD, Miner_Controller.Instance.currentCharacterState);
			Assert.Equal(-1, Ui.health);
			Assert.True(sprites.All(s => !s.activeSelf));
		}

		[Fact]
		public void PlayMusic_ClampsTheIndexToTheList()
		{
			StartGame();
			// Indices out of range are clamped: 5 plays the last track, secondary-music, and -1
			// plays the first, main-music; the end of the trimmed log is the newest clip.
			AudioManager.Instance.PlayMusic(5);
			Assert.EndsWith("audio: secondary-music", Log.Trim());
			AudioManager.Instance.PlayMusic(-1);
			Assert.EndsWith("audio: main-music", Log.Trim());
		}

		[Fact]
		public void UpdateRemaining_ShowsOneMoreAndNeverBelowZero()
		{
			StartGame();
			// The shown count is one more than the argument and is floored at 0: 3 gives 4, and -5
			// gives 0 rather than -4.
			Ui.updateRemaining(3);
			Assert.Equal(4, Ui.blocksRemaining);
			Ui.updateRemaining(-5);
			Assert.Equal(0, Ui.blocksRemaining);
		}

		[Fact]
		public void NameEntry_AtMostEightLettersAndBackspaceDeletesOne()
		{
			Load("GameComplete");
			// Backspace is pressed on the empty name first; of ten typed letters eight are kept,
			// in capitals, and the label is red while full and white again after one is deleted.
			Run("frames 1", "down Backspace", "frames 1", "up Backspace", "frames 1", "type abcdefghij");
			UILabel name = GameObject.Find("PlayerNameInput").GetComponent<UILabel>();
			Assert.Equal("ABCDEFGH", name.text);
			Assert.Equal(new Color(255, 0, 0), name.color);
			Run("down Backspace", "frames 1", "up Backspace", "frames 1");
			Assert.Equal("ABCDEFG", name.text);
			Assert.Equal(new Color(255, 255, 255), name.color);
		}

		[Fact]
		public void TerrainPatch_HexagonGridCountsAndUpwardNormals()
		{
			Load("TerrainDemo");
			Run("frames 1");
			Mesh mesh = GameObject.Find("Mesh").GetComponent<MeshFilter>().mesh;
			// 25 × 49 + 24 × 50 = 1225 + 1200 = 2425 vertices, and 48 × 97 × 3 = 13968 triangle
			// indices, with one uv1 per vertex and every normal straight up.
			Assert.Equal(25 * 49 + 24 * 50, mesh.vertices.Length);
			Assert.Equal(48 * 97 * 3, mesh.triangles.Length);
			Assert.Equal(mesh.vertices.Length, mesh.uv1.Length);
			Assert.All(mesh.normals, n => Assert.Equal(Vector3.up, n));
			Assert.Equal(new Vector2(4.8f, 4.8f).ToString(), GameObject.Find("Mesh").renderer.material.mainTextureScale.ToString());
		}

		[Fact]
		public void TouchWrapper_ActiveOnlyWhileTheTouchIsDown()
		{
			// The check relies on the enum order: Began, Moved and Stationary come before Ended
			// and are active, while Ended and Canceled are not.
			foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary, TouchPhase.Ended, TouchPhase.Canceled })
				Assert.Equal(phase < TouchPhase.Ended, new VCTouchWrapper(new Touch { phase = phase }).Active);
		}

		[Fact]
		public void Tutorial_AClickFadesToTheMenuBeforeTheMovieEnds()
		{
			Load("min3-tutorial");
			Run("frames 10", "click", "frames 31");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.DoesNotContain("movie finished", Log);
		}

		[Fact]
		public void TutorialButton_FadesOutToTheTutorialThenBackToTheMenuWhoseStartLoadsTheGame()
		{
			Load("MainMenu");
			// The tutorial loads between 80 and 92 frames after the click, the menu returns within
			// 215 more, and Start then reaches Min3 with a zero score on the HUD.
			Run("frames 1", "point btnTutorial", "click", "frames 80");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Run("frames 12");
			Assert.Equal("min3-tutorial", Application.loadedLevelName);
			Run("frames 215");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Run("frames 1", "point btnStart", "click", "frames 95");
			Assert.Equal("Min3", Application.loadedLevelName);
			Assert.Equal("SCORE:  0", GameObject.Find("TxtScore").GetComponent<GUIText>().text);
		}

		[Fact]
		public void FirstPerson_TheMinerStandsAndTurnsThenTheSideOnCameraLooksAlongTheGround()
		{
			StartGame();
			// Holding Space while moving left keeps the miner within 0.2 of its place while it
			// turns off 270 degrees; releasing Space with factor 3 gives a side-on camera, under
			// which up input moves the miner toward lower x.
			Run("axis Horizontal -1", "frames 20", "down Space", "frames 1");
			Vector3 start = Miner.transform.position;
			Run("frames 60");
			Assert.True((Miner.transform.position - start).magnitude < 0.2f);
			Assert.NotEqual(270f, Miner.transform.eulerAngles.y, 0);
			Run("axis Horizontal 0", "frames 30", "up Space", "frames 120");
			Assert.Equal(3, MisterMinerPrototype.Instance.CameraGameAreaOffsetAngleFactor);
			Assert.True(Camera.mainCamera.transform.eulerAngles.x < 60);
			start = Miner.transform.position;
			Run("axis Vertical 1", "frames 30");
			Assert.True(Miner.transform.position.x < start.x - 0.5f);
		}

		[Fact]
		public void Explosion_ABandSkipsABlockThatAnEarlierBandClearedFromAbove()
		{
			MisterMinerPrototype mm = StartGame();
			// Opening 44 and 144 makes a shaft down to the third layer; the blast at (4.5, -1.5,
			// 4.5) sits in the cell of block 244, two layers under 44.
			mm.EnabledBlockList[44] = mm.EnabledBlockList[144] = false;
			mm.UpdateDisplayList();
			// From down the hole, 145 of the second layer is in the first band and 45 above it in the second.
			// The first band shows 244 of the last layer, so a new layer takes pooled blocks, 45 among them.
			mm.CreateExplosion(new Vector3(4.5f, -1.5f, 4.5f), 1.5f);
			Run("frames 70");
			Assert.Equal(new[] { 33, 34, 35, 43, 44, 45, 53, 54, 55 }, Enumerable.Range(0, 100).Where(i => !mm.EnabledBlockList[i]));
			Assert.False(mm.EnabledBlockList[145]);
			Assert.DoesNotContain("Exception", Log);
			Assert.Equal("7", Text("RemainingDisplay"));
		}

		[Fact]
		public void Chain_ABlockThatAnExplosionTookMeanwhileIsSkippedAndTheRestBreak()
		{
			MisterMinerPrototype mm = StartGame();
			int type = mm.BlockBlockTypesDict[mm.Blocks[55]];
			for (int i = 56; i <= 58; i++) mm.BlockBlockTypesDict[mm.Blocks[i]] = type;
			StandOn(5, 5);
			Run("down X", "frames 2", "axis Horizontal 1", "frames 92", "axis Horizontal 0", "frames 2", "up X", "frames 1");
			// 58 breaks at once and the rest a quarter second apart; the small blast takes 57 first.
			mm.CreateExplosion(new Vector3(7.5f, 0.5f, 5.5f), 0.6f);
			// 57 is the only block within 0.6 of the blast centre, and 58 is the chain's first
			// break.
			Assert.Equal(new[] { 57, 58 }, Enumerable.Range(0, 100).Where(i => !mm.EnabledBlockList[i]));
			Run("frames 60");
			Assert.Equal(new[] { 55, 56, 57, 58 }, Enumerable.Range(0, 100).Where(i => !mm.EnabledBlockList[i]));
			Assert.DoesNotContain("Exception", Log);
		}

		[Fact]
		public void MiningBelow_SecondLayerBlocksOnTheBackAndFrontRowsOnceACellBesideTheHoleIsOpen()
		{
			MisterMinerPrototype mm = StartGame();
			// With 85 and 95 open, the miner at (5.5, 9.5) drops to the second layer at y -0.5,
			// onto block 195 of the back row, which three hits then break.
			mm.EnabledBlockList[85] = mm.EnabledBlockList[95] = false;
			mm.UpdateDisplayList();
			Miner.transform.position = new Vector3(5.5f, 0.6f, 9.5f);
			Run("frames 60");
			Assert.Equal(-0.5f, Miner.transform.position.y, 3);
			Run("down X", "frames 1", "up X", "frames 1", "down X", "frames 1", "up X", "frames 1", "down X", "frames 1", "up X", "frames 1");
			Assert.False(mm.EnabledBlockList[195]);
			// On the front row the cell in front of the hole is the ground around the grid.
			mm.EnabledBlockList[5] = mm.EnabledBlockList[15] = false;
			mm.UpdateDisplayList();
			Miner.transform.position = new Vector3(5.5f, 0.6f, 0.5f);
			Run("frames 60", "down X", "frames 1", "up X", "frames 1", "down X", "frames 1", "up X", "frames 1", "down X", "frames 1", "up X", "frames 1");
			Assert.False(mm.EnabledBlockList[105]);
			Assert.DoesNotContain("Error", Log);
		}
	}
}

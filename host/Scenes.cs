// The scenes, built in code in place of Unity's scene files: the objects under the names the game
// looks up, with their inspector values, and blank placeholders for prefabs and art (materials,
// silent clips, a short blank movie).
using UnityEngine;

namespace MisterMiner.Host
{
	/// <summary>
	/// Every builder below runs inside Engine.LoadScene, which holds back Awake calls until the
	/// builder returns and then skips components whose object is out of the scene. So fields set
	/// after Add&lt;T&gt; are already in place when Awake runs, and prefabs made here never get
	/// Awake.
	/// </summary>
	public static class Scenes
	{
		public static void Register()
		{
			// Scene names are dictionary keys compared exactly, so this one must be asked for in
			// lower case while the others start with capitals.
			Engine.RegisterScene("MainMenu", MainMenu);
			Engine.RegisterScene("Min3", Min3);
			Engine.RegisterScene("min3-tutorial", Tutorial);
			// This scene holds only one object, with a Loading component and no camera.
			Engine.RegisterScene("Loading", () => Add<Loading>(Obj("Loading")));
			Engine.RegisterScene("GameComplete", GameComplete);
			Engine.RegisterScene("TerrainDemo", TerrainDemo);
			Engine.RegisterScene("MinerCardTest", MinerCardTest);
		}

		/// <summary>
		/// Every object made here starts at the root of the hierarchy at the given world position,
		/// which is the origin when none is given.
		/// </summary>
		static GameObject Obj(string name, float x = 0, float y = 0, float z = 0)
		{
			GameObject go = new GameObject(name);
			go.transform.position = new Vector3(x, y, z);
			return go;
		}

		/// <summary>
		/// The child is made at the world origin first and only then parented.
		/// </summary>
		static GameObject Child(GameObject parent, string name)
		{
			GameObject child = Obj(name);
			child.transform.parent = parent.transform;
			return child;
		}

		static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

		/// <summary>
		/// Each label gets its own root object. GameObject.Find and the show command see the
		/// object's name, not the text.
		/// </summary>
		static UILabel Label(string name, string text, Color color)
		{
			UILabel label = Add<UILabel>(Obj(name));
			label.text = text;
			label.color = color;
			return label;
		}

		/// <summary>
		/// A new Material is made on each call, so two objects given the same material name still
		/// hold different instances.
		/// </summary>
		static Renderer Rendered(GameObject go, string material)
		{
			Renderer renderer = Add<MeshRenderer>(go);
			renderer.sharedMaterial = new Material(material);
			return renderer;
		}

		static AnimationClip Clip(float length) { return new AnimationClip { length = length }; }

		/// <summary>
		/// The camera sits at (5, 10, -5) and is tagged MainCamera, the tag Unity's Camera.main
		/// looks for.
		/// </summary>
		static Camera MainCamera()
		{
			GameObject camera = Obj("Main Camera", 5, 10, -5);
			camera.tag = "MainCamera";
			Add<AudioSource>(camera);
			return Add<Camera>(camera);
		}

		/// <summary>
		/// Call this only once the object's children exist, because MakePrefab marks just the
		/// children present at that moment.
		/// </summary>
		static GameObject Prefab(GameObject go) { return Engine.MakePrefab(go); }

		static void MainMenu()
		{
			MainCamera();
			GameObject manager = Obj("Manager");
			Add<ButtonManager>(manager);
			Add<AudioSource>(manager);
			Min3Menu menu = Add<Min3Menu>(manager);
			menu.MenuMusic = new AudioClip("menu-music", 60);
			menu.tt = Label("title", "MISTER MINER", Color.white);
			menu.tt2 = Label("title2", "MISTER MINER", Color.white);
			menu.colors = new[] { Color.red, new Color(1, 0.8f, 0), new Color(0, 0.87f, 1), Color.white };
			foreach (string name in new[] { "btnStart", "btnTutorial" })
			{
				GameObject button = Obj(name);
				Add<NGUIButton>(button);
				UILabel label = Add<UILabel>(Child(button, "Label"));
				// For example, "btnStart".Substring(3) is "Start", which is shown as START on a
				// child object named Label.
				label.text = name.Substring(3).ToUpper();
				label.color = Color.red;
			}
			// The quit button gets no label at all.
			Add<NGUIButton>(Obj("btnQuit"));
			foreach (string name in new[] { "fendario", "lanbero" })
			{
				GameObject credit = Obj(name);
				Add<NGUIButton>(credit);
				// Unlike the two buttons above, each credit carries its label on the same object,
				// and its text is the object's name after an @.
				UILabel label = Add<UILabel>(credit);
				label.text = "@" + name;
				// 223 / 255 is about 0.87, so this is a light blue.
				label.color = new Color(0, 223 / 255f, 1);
			}
			Add<GameResources>(Obj("GameResources"));
		}

		/// <summary>
		/// The movie lasts 3 seconds and has its own 3-second sound, apart from the 3-second
		/// tutorialAudio clip; the screen's renderer uses a material named movie.
		/// </summary>
		static void Tutorial()
		{
			MainCamera();
			GameObject screen = Obj("TutorialVideo");
			Rendered(screen, "movie");
			Add<AudioSource>(screen);
			TutorialVideo video = Add<TutorialVideo>(screen);
			video.tutorialMovie = new MovieTexture { duration = 3, audioClip = new AudioClip("tutorial-sound", 3) };
			video.tutorialAudio = new AudioClip("tutorial-audio", 3);
		}

		static void GameComplete()
		{
			// This scene has no camera; the three labels start with empty text and are set up
			// under these names.
			Add<GameCompleteManager>(Obj("GameCompleteManager"));
			Add<ScoreoidManager>(Obj("ScoreoidManager"));
			Label("PlayerNameInput", "", Color.white);
			Label("FinalScoreDisplay", "", Color.white);
			Label("FinalDepthDisplay", "", Color.white);
		}

		static void TerrainDemo()
		{
			MainCamera();
			// The material goes into the engine's resource table under its own name before
			// GameManager is added.
			Engine.AddResource("m_uvtest", new Material("m_uvtest"));
			Add<GameManager>(Obj("GameManager"));
		}

		static void MinerCardTest()
		{
			MainCamera();
			Add<MinerCardTest>(Obj("MinerCardTest"));
			// This makes two cards, card1 at x = 2 and card2 at x = 4, each with a MouseHandler
			// and a box collider.
			for (int i = 1; i <= 2; i++)
			{
				GameObject card = Obj("card" + i, i * 2, 0, 0);
				Add<MouseHandler>(card);
				Add<BoxCollider>(card);
			}
		}

		static void Min3()
		{
			MainCamera();
			// All six managers share the one object named Game.
			GameObject game = Obj("Game");
			UIAndScoreManager ui = Add<UIAndScoreManager>(game);
			MisterMinerPrototype mm = Add<MisterMinerPrototype>(game);
			MinerBlocks blocks = Add<MinerBlocks>(game);
			AudioManager audio = Add<AudioManager>(game);
			EnemyManager enemies = Add<EnemyManager>(game);
			PowerupManager powerups = Add<PowerupManager>(game);

			// The HUD.
			ui.TxtHealth = Add<GUIText>(Obj("TxtHealth"));
			ui.TxtScore = Add<GUIText>(Obj("TxtScore"));
			ui.TxtLines = Add<GUIText>(Obj("TxtLines"));
			ui.TimeProgressBar = Obj("TimeProgressBar");
			Add<UISlider>(ui.TimeProgressBar);
			// Displays start empty, GameOverLabel and RestartLabel get fixed texts, and any other
			// name ending in Label shows the five letters after its first five. So FinalScoreLabel
			// gives SCORE and FinalDepthLabel gives DEPTH. The two fixed ones are matched first
			// because that slice would give VERLA and TLABE. Such a name needs at least ten
			// characters, or Substring throws.
			foreach (string name in new[] { "ScoreDisplay", "DepthDisplay", "RemainingDisplay", "GameOverLabel", "FinalScoreDisplay", "FinalScoreLabel", "FinalDepthLabel", "FinalDepthDisplay", "RestartLabel" })
				Label(name, name == "GameOverLabel" ? "GAME OVER" : name == "RestartLabel" ? "CLICK TO RESTART" : name.EndsWith("Label") ? name.Substring(5, 5).ToUpper() : "", Color.white);
			UILabel message = Label("message", "", Color.white);
			// The message label also gets a ColorCycleUILabel with three colours: white, yellow
			// and orange.
			Add<ColorCycleUILabel>(message.gameObject).ColorList = new[] { Color.white, new Color(1, 0.9f, 0), new Color(1, 0.5f, 0) };
			// health0 to health3 are bare objects with no components.
			for (int i = 0; i < 4; i++) Obj("health" + i);
			ui.txtWarning = Obj("txtWarning");
			ui.txtWarningKey = Obj("txtWarningKey");
			ui.tutorialText = Obj("tutorialText");
			ui.tutKey1 = Obj("tutKey1");
			ui.tutKey2 = Obj("tutKey2");
			ui.tutKey3 = Obj("tutKey3");

			// The grid and its blocks.
			GameObject block = Obj("block");
			// The block lives on layer 8 (BM.LAYER_BLOCKS), with its collider on the root and its
			// renderer on the child Cube.
			block.layer = BM.LAYER_BLOCKS;
			Add<BoxCollider>(block);
			Rendered(Child(block, "Cube"), "block");
			// The same template object is handed to both MisterMinerPrototype and MinerBlocks
			// below.
			Prefab(block);
			GameObject explosion = Obj("explosion");
			Add<ExplosionControl>(explosion);
			// The explosion's four particle emitters sit on children, so MakePrefab below takes
			// them out of the scene along with it.
			foreach (string name in new[] { "FireExplosion", "FireExplosionBlurred", "FireFlash", "FireSparksExplosion" })
				Add<ParticleEmitter>(Child(explosion, name));
			Prefab(explosion);
			mm.GridDepth = 2;
			mm.cameraSwitchingAllowed = true;
			mm.StandardBlock = block;
			mm.ExplosionGameObject = explosion;
			mm.White = new Material("white");
			mm.Grass = new Material("grass");

			blocks.GroundColors = new[] { new Color(0.4f, 0.3f, 0.2f), new Color(0.3f, 0.3f, 0.35f), new Color(0.5f, 0.15f, 0.1f), new Color(0.2f, 0.35f, 0.2f) };
			blocks.BLOCK_STANDARD = block;
			// Prefab marks the highlight before its renderer is added. That still works, because
			// the engine reads a component's being in the scene from its object.
			blocks.HIGHLIGHT_STANDARD = Prefab(Obj("highlight"));
			Rendered(blocks.HIGHLIGHT_STANDARD, "highlight");
			blocks.EXPLODE_DEFAULT = explosion;
			blocks.MATERIAL_SURROUND = new Material("surround");
			blocks.MATERIAL_ONE = new Material("stone");
			blocks.MATERIAL_TWO = new Material("gold");
			blocks.MATERIAL_DIRT = new Material("dirt");
			blocks.MATERIAL_REDSTONE = new Material("redstone");
			blocks.MATERIAL_FIVE = new Material("five");
			blocks.MATERIAL_SIX = new Material("six");
			blocks.MATERIAL_SEVEN = new Material("seven");
			// There are seven debris prefabs, one for each index from 0 to 6, and each gets
			// blockType cast from its index. The DEBRIS_ fields below take them in that same index
			// order, so the two must stay in step.
			GameObject[] debris = new GameObject[7];
			for (int type = 0; type < 7; type++)
			{
				debris[type] = Obj("debris" + type);
				Add<DebrisControl>(debris[type]).blockType = (MinerBlocks.BlockTypes)type;
				foreach (string name in new[] { "DustStormMain", "DustStormPeebles", "DustBack", "PeeblesBack" })
					Add<ParticleEmitter>(Child(debris[type], name));
				Prefab(debris[type]);
			}
			blocks.DEBRIS_ONE = debris[0];
			blocks.DEBRIS_TWO = debris[1];
			blocks.DEBRIS_DIRT = debris[2];
			blocks.DEBRIS_REDSTONE = debris[3];
			blocks.DEBRIS_FIVE = debris[4];
			blocks.DEBRIS_SIX = debris[5];
			blocks.DEBRIS_SEVEN = debris[6];

			GameObject gem = Obj("gem");
			Add<GoldPickup>(gem);
			Rendered(gem, "gem");
			// The gem's pickup area is a trigger sphere of radius 0.3 around its centre.
			SphereCollider gemTrigger = Add<SphereCollider>(gem);
			gemTrigger.isTrigger = true;
			gemTrigger.radius = 0.3f;
			blocks.PICKUP_GENERIC = Prefab(gem);
			// These are the pickup materials, one per block type, named after the block materials
			// above.
			blocks.PICKUP_ONE = new Material("gem-stone");
			blocks.PICKUP_TWO = new Material("gem-gold");
			blocks.PICKUP_DIRT = new Material("gem-dirt");
			blocks.PICKUP_REDSTONE = new Material("gem-redstone");
			blocks.PICKUP_FIVE = new Material("gem-five");
			blocks.PICKUP_SIX = new Material("gem-six");
			blocks.PICKUP_SEVEN = new Material("gem-seven");
			blocks.FXPICKUP = Obj("pickupFX");
			Add<ParticleEmitter>(blocks.FXPICKUP);
			Prefab(blocks.FXPICKUP);

			// The score text prefab is also put in the resource table as scoreMultiplier, so it
			// can be fetched by that name.
			GameObject scoreText = Prefab(Obj("scoreMultiplier"));
			Add<TextMesh>(scoreText);
			Engine.AddResource("scoreMultiplier", scoreText);

			// Sounds.
			audio.AudioBlockExplode = new AudioClip("block-explode", 0.5f);
			audio.AudioMineBlock = new AudioClip("mine-block", 0.3f);
			audio.AudioJump = new AudioClip("jump", 0.3f);
			audio.AudioPickup = new AudioClip("pickup", 0.3f);
			audio.MainMusic = new AudioClip("main-music", 120);
			audio.SecondaryMusic = new AudioClip("secondary-music", 120);

			// The creeper.
			GameObject creeper = Obj("creeper");
			// The creeper is tagged enemies and becomes the prefab for EnemyManager below.
			creeper.tag = "enemies";
			Add<Creeper>(creeper);
			// The body capsule is 0.8 high with its centre at 0.4, so it spans y = 0 to 0.8 above
			// the creeper's origin.
			CharacterController creeperBody = Add<CharacterController>(creeper);
			creeperBody.center = new Vector3(0, 0.4f, 0);
			creeperBody.height = 0.8f;
			creeperBody.radius = 0.3f;
			BoxCollider creeperTrigger = Add<BoxCollider>(creeper);
			creeperTrigger.isTrigger = true;
			// Low, so that a miner flung by its touch comes back within its exploding distance.
			creeperTrigger.center = new Vector3(0, 0.15f, 0);
			// With this size the trigger box spans y = 0 to 0.3 and 0.3 on either side in x and z,
			// the same reach as the body's radius.
			creeperTrigger.size = new Vector3(0.6f, 0.3f, 0.6f);
			Add<Animation>(creeper).AddClip(Clip(1), "walk");
			// The renderer sits two levels down, on creeper/armature/bodyRoot.
			Rendered(Child(Child(creeper, "armature"), "bodyRoot"), "creeper");
			enemies.Creeper = Prefab(creeper);
			enemies.EXPLOSION_OBJECT = explosion;
			// The enemy materials are the very block material instances, not copies.
			enemies.MAT_ONE = blocks.MATERIAL_ONE;
			enemies.MAT_TWO = blocks.MATERIAL_TWO;
			enemies.MAT_DIRT = blocks.MATERIAL_DIRT;
			enemies.MAT_REDSTONE = blocks.MATERIAL_REDSTONE;
			enemies.MAT_FIVE = blocks.MATERIAL_FIVE;
			enemies.MAT_SIX = blocks.MATERIAL_SIX;
			enemies.MAT_SEVEN = blocks.MATERIAL_SEVEN;

			// The powerups: prefabs for the manager, and one of each laid in the corners of the grid.
			powerups.POWERUP_DYNAMITE = Prefab(Powerup<PowerupDynamite>("dynamite", 0.5f));
			powerups.POWERUP_SNEAKERS = Prefab(Powerup<PowerupSneakers>("sneakers", 0.5f));
			Powerup<PowerupDynamite>("dynamite", 0.5f);
			Powerup<PowerupSneakers>("sneakers", 9.5f);

			// The miner, standing at its feet.
			GameObject miner = Obj("targetLookAt", 5, 2, 5);
			miner.tag = "Player";
			CharacterController body = Add<CharacterController>(miner);
			body.height = 1.6f;
			body.radius = 0.3f;
			body.center = new Vector3(0, 0.8f, 0);
			Add<Miner_Motor>(miner);
			Miner_Controller controller = Add<Miner_Controller>(miner);
			// torsoBone and WeaponCollider are empty children of the miner; the weapon only gets a
			// TrailRenderer.
			controller.torsoBone = Child(miner, "torso").transform;
			controller.WeaponCollider = Child(miner, "weapon");
			Add<TrailRenderer>(controller.WeaponCollider);
			controller.DustCloud = Prefab(Obj("dustCloud"));
			Animation animation = Add<Animation>(miner);
			// These are ten clips of 0.5 s each, registered under these names.
			foreach (string clip in new[] { "idle", "mc-walk", "mc-run", "mc-jump", "mc-fall", "mc-land", "mc-land-idle", "mc-hit", "mc-strike", "mc-damage" })
				animation.AddClip(Clip(0.5f), clip);
			AnimationClip impact = Clip(0.5f);
			// The event sits at 0.5 s, the clip's whole length, so it is reached as mc-impact
			// ends; it names ActionResumeImmediateControl as the method to call.
			impact.AddEvent(new AnimationEvent { time = 0.5f, functionName = "ActionResumeImmediateControl" });
			animation.AddClip(impact, "mc-impact");
			// There are two lights, one at the miner's starting point and one 8 units above it.
			// Neither is a child of the miner.
			Add<Light>(Obj("minerLight", 5, 2, 5));
			Add<Light>(Obj("fillLight", 5, 10, 5));
		}

		static GameObject Powerup<T>(string name, float x) where T : AbstractPowerup
		{
			// Each powerup stands at height 0.9 on the row z = 9.5 with a 0.5-unit trigger cube,
			// and name is used for both the object and its material.
			GameObject powerup = Obj(name, x, 0.9f, 9.5f);
			Add<T>(powerup);
			Rendered(powerup, name);
			BoxCollider trigger = Add<BoxCollider>(powerup);
			trigger.isTrigger = true;
			trigger.size = new Vector3(0.5f, 0.5f, 0.5f);
			return powerup;
		}
	}
}

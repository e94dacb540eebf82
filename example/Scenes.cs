// The game's scenes, built in code as Unity's scene files would hold them: named objects with
// every field that the scripts read set. Art is blank: a Sprite has only a name.
using System.Linq;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// Each row pairs a code with a shown name. The code names a CountryBtn object and its flag
	/// sprite, and Model.GetCountry looks buttons up by it. Row order sets each button's x (2 ×
	/// index) and the order of Top10.flagSprites.
	/// </summary>
	static readonly string[][] countries = { new[] { "br", "Brazil" }, new[] { "de", "Germany" }, new[] { "es", "Spain" }, new[] { "fr", "France" }, new[] { "it", "Italy" }, new[] { "us", "USA" } };

	/// <summary>
	/// Runs inside Engine.Load while building is set, so AddComponent wakes nothing yet. Awake and
	/// OnEnable come only after the whole scene exists. An unknown name is logged and leaves only
	/// the kept objects.
	/// </summary>
	public static void Build(string scene) {
		if (scene == "Game")
			Game();
		else if (scene == "MainMenu")
			MainMenu();
		else
			Debug.Log("no scene named " + scene);
	}

	static void MainMenu() {
		MainCamera(0);
		// The MainMenu script sits on the same object as the menu picture, at (0, 3).
		MainMenu menu = Picture("MainMenu", null, "main menu", 0, 3).gameObject.AddComponent<MainMenu>();
		CountriesList list = Countries(null);
		list.gameObject.AddComponent<CountryChooser>().mainMenuController = menu;
		// This Model shares its list with the chooser. GetCountry compares button names, so it
		// takes a code such as "fr" and gives "France".
		Add<Model>("Model").countries = list;
		Ads();
	}

	static void Game() {
		Camera camera = MainCamera(-22);
		Game game = Add<Game>("Game");
		game.cameraScript = camera.gameObject.AddComponent<SmoothLookAtCS>();
		// Level 2, for example, is an object at z -24 with velocity (0, 1, 24) and wind from 1 to
		// 3. Level 1 has no wind at all.
		game.levels = new[] { Distance(1, -20, 0, 0), Distance(2, -24, 1, 3), Distance(3, -28, 2, 4) };
		game.goalZone = Picture("Goal", null, "goal", 0, 1).transform;
		// The two posts, at x -3.5 and 3.5, mark the left and right limits of the goal.
		game.goalLeftMax = Obj("LeftPost", null, -3.5f).transform;
		game.goalRightMax = Obj("RightPost", null, 3.5f).transform;
		game.shadow = Obj("Shadow").transform;
		// GoalkeeperAI.Awake stores its start position. That only happens after the build, so it
		// records the (0, 0.5, -0.5) set here.
		game.goalKeeper = Add<GoalkeeperAI>("Goalkeeper", null, 0, 0.5f, -0.5f);
		game.goalKeeper.animator = Solid(game.goalKeeper.gameObject, "goalkeeper");
		// The wall stands at x 2, z -8. Its collider turns back a ball that enters it.
		Defender wall = Add<Defender>("Wall", null, 2, 0.5f, -8);
		wall.animator = Solid(wall.gameObject, "wall");
		game.defenders = wall.transform;
		game.goal = Picture("GoalMark", null, "goal mark").gameObject;
		game.fail = Picture("MissMark", null, "miss mark").gameObject;
		// The marks are built active and then hidden. A later SetActive(true) wakes them.
		game.goal.SetActive(false);
		game.fail.SetActive(false);
		// Engine.Prefab takes the template out of GameObject.all. It is then never updated, drawn
		// or found, and only clones made by Instantiate join the scene.
		game.ballPrefab = Engine.Prefab(BallPrefab("Ball"));
		GameObject fire = BallPrefab("Fire ball");
		// Instantiate copies the tag, so every clone of this ball is tagged "Fire ball". Its Fire
		// child leaves the scene along with it, because Prefab recurses into children.
		fire.tag = "Fire ball";
		Add<ParticleEmitter>("Fire", fire.transform);
		game.ballFirePrefab = Engine.Prefab(fire);
		GameObject black = Obj("Black");
		black.AddComponent<Black>();
		black.AddComponent<GUIResizer>();
		// An opaque black overlay. Render prints it as "overlay alpha 1.00".
		black.AddComponent<GUITexture>().color = new Color(0, 0, 0, 1);
		game.blackPrefab = Engine.Prefab(black);

		GUIController gui = game.guiMenusController = Add<GUIController>("GUI");
		// This camera is not tagged MainCamera, so Camera.main still gives the scene's main
		// camera.
		gui.cam = Add<Camera>("GUI Camera", gui.transform);
		gui.leftSide = Obj("LeftSide", gui.transform).transform;
		gui.rightSide = Obj("RightSide", gui.transform).transform;
		// The assignment sets gui.gameMenu and also yields the parent for the labels below.
		Transform menu = (gui.gameMenu = Obj("GameMenu", gui.transform)).transform;
		game.scoreText = Label("Score", menu, -2, 4.5f);
		game.levelText = Label("Level", menu, 0, 4.5f);
		game.windTF = Label("Wind", menu, 2, 4.5f);
		game.windIco = Add<SpriteRenderer>("WindIcon", menu, 2.5f, 4.5f);
		game.windSprite = Art("wind to the right");
		game.windSpriteR = Art("wind to the left");
		game.xFactorTF = Label("XFactor", menu, 0, 3.5f);
		// Marker i sits at x i - 2, so the three markers fall at -1, 0 and 1 along y -4.5.
		game.goals = Enumerable.Range(1, 3).Select(i => Picture("Marker" + i, menu, "marker", i - 2, -4.5f)).ToArray();
		foreach (SpriteRenderer marker in game.goals)
			marker.color = Color.gray;
		gui.pauseMenu = Picture("PauseMenu", gui.transform, "pause menu").gameObject;
		GameCompleteScreen over = game.gameOverMenu = Picture("GameOverMenu", gui.transform, "game over menu").gameObject.AddComponent<GameCompleteScreen>();
		over.scoreTF = Label("FinalScore", over.transform, 0, 1);
		gui.gameOverMenu = over.gameObject;
		// Hidden only after their children are attached. Reactivating them later wakes the
		// children too, through Engine.Wake.
		gui.pauseMenu.SetActive(false);
		gui.gameOverMenu.SetActive(false);
		Top10 top = Picture("RateList", gui.transform, "rate list").gameObject.AddComponent<Top10>();
		top.loading = Picture("Loading", top.transform, "loading").gameObject;
		top.flagSprites = countries.Select(c => Art(c[0])).ToArray();
		// Line i sits at y 5 - i: Line1 at 4, Line10 at -5.
		top.lines = Enumerable.Range(1, 10).Select(i => Add<TOP10Line>("Line" + i, top.transform, 0, 5 - i)).ToArray();
		foreach (TOP10Line line in top.lines) {
			// Substring(4) drops "Line", so Line10 gets Flag10, Country10 and Points10.
			line.flags = Add<SpriteRenderer>("Flag" + line.name.Substring(4), line.transform, -2);
			line.countryNames = Label("Country" + line.name.Substring(4), line.transform, 0, 0);
			line.scores = Label("Points" + line.name.Substring(4), line.transform, 2, 0);
		}
		(gui.rateListMenu = top.gameObject).SetActive(false);
		gui.nextLevelPopup = Picture("NextLevelPopup", gui.transform, "next level").gameObject.AddComponent<Animator>();
		gui.nextLevelPopup.gameObject.SetActive(false);

		// The notification's own sprite is on the same object. Its score and points sit one unit
		// below it.
		GUINotifications notes = game.notifications = Add<GUINotifications>("Notifications", null, 0, 1);
		notes.sprite = notes.gameObject.AddComponent<SpriteRenderer>();
		notes.points = Add<SpriteRenderer>("Points", notes.transform, 0.5f, -1);
		notes.scoreTF = Label("NotificationScore", notes.transform, -0.5f, -1);
		notes.goals = Arts("goal", "great goal");
		notes.hotGoals = Arts("hot goal");
		notes.miss = Arts("miss", "so close");
		notes.levels = Arts("level 1", "level 2", "level 3");
		notes.gameover = Art("game over");
		notes.pointsSprite = Art("points");
		notes.pointSprite = Art("point");

		// Each source is named after its sound, because AudioSource.Play prints that name.
		SoundsController sounds = game.sounds = Add<SoundsController>("SoundsController");
		sounds.goal = Add<AudioSource>("goal", sounds.transform);
		sounds.kick = Add<AudioSource>("kick", sounds.transform);
		sounds.firekick = Add<AudioSource>("fire kick", sounds.transform);
		sounds.click = Add<AudioSource>("click", sounds.transform);
		sounds.mainBg = Add<AudioSource>("main music", sounds.transform);
		sounds.menuMusicBg = Add<AudioSource>("menu music", sounds.transform);
		Add<FPSDisplayScript>("FPSDisplay").textStyle = new GUIStyle();
		Model model = Add<Model>("Model");
		// The Game scene's Model owns a hidden copy of the list. GetCountry reads the list array
		// directly, so it still works while the list is inactive, but Render and GameObject.Find
		// skip it.
		model.countries = Countries(model.transform);
		model.countries.gameObject.SetActive(false);
		Ads();
	}

	// The ad manager and the promo carousel, in both scenes.
	static void Ads() {
		Add<AdmobManager>("AdmobManager");
		LazyAdsCarusel promo = Add<LazyAdsCarusel>("LazyAdsCarusel");
		// WWW answers this address from a local file under the host and path.
		promo.XmlUrl = "http://promo.example/lazyads/url.txt";
		promo.all = Obj("LazyAds", promo.transform);
		promo.Background = Picture("Background", promo.all.transform, "promo background").transform;
		promo.conteiner = Obj("Conteiner", promo.all.transform).transform;
		promo.corner = Obj("Corner", promo.conteiner, 0.3f, 0.5f).transform;
		promo.plane = Add<LazyAdsPlane>("LazyAdsPlane", promo.conteiner);
		// A plain Renderer. Render prints it only once its material has a mainTexture.
		promo.plane.quad = promo.plane.gameObject.AddComponent<Renderer>();
		promo.plane.mainController = promo;
		promo.closeBtn = Picture("LazyAdsCloseBtn", promo.all.transform, "close").gameObject.AddComponent<LazyAdsCloseBtn>();
		promo.closeBtn.mainController = promo;
	}

	/// <summary>
	/// The tag is what Camera.main looks for. The menu scene passes z 0 and the game -22.
	/// </summary>
	static Camera MainCamera(float z) {
		Camera camera = Add<Camera>("Main Camera", null, 0, 0, z);
		camera.gameObject.tag = "MainCamera";
		return camera;
	}

	static CountriesList Countries(Transform parent) {
		CountriesList list = Add<CountriesList>("CountriesList", parent, 0, -1);
		// Each button is named by its code and placed at x 2 × index, so "br" is at 0 and "us" at
		// 10.
		list.list = countries.Select((c, i) => Add<CountryBtn>(c[0], list.transform, 2 * i)).ToArray();
		foreach (CountryBtn btn in list.list)
			btn.gameObject.AddComponent<TextMesh>().text = btn.country = countries.First(c => c[0] == btn.name)[1];
		return list;
	}

	static Level Distance(int n, float z, int minWind, int maxWind) {
		// velocity.z is -z, so a farther level kicks faster: z -28 gives 28.
		return new Level { distance = Obj("Level" + n, null, 0, 0, z).transform, velocity = new Vector3(0, 1, -z), minWind = minWind, maxWind = maxWind };
	}

	static GameObject BallPrefab(string name) {
		GameObject ball = Obj(name);
		ball.AddComponent<Ball>();
		// AddForce divides by the mass, so a force F changes velocity by F / 20 × 0.02 per call.
		ball.AddComponent<Rigidbody>().mass = 20;
		return ball;
	}

	// A body that stops the ball: its picture, its animator and a box collider.
	static Animator Solid(GameObject body, string art) {
		body.AddComponent<SpriteRenderer>().sprite = Art(art);
		// A ball counts as inside when it is within 0.8 in x, 1 in y and 0.5 in z of the body.
		body.AddComponent<BoxCollider>().size = new Vector3(1.6f, 2, 1);
		return body.AddComponent<Animator>();
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		var go = new GameObject(name);
		// The parent is set before localPosition, so x, y and z are relative to the parent. A null
		// parent makes them world values.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component, new() {
		return Obj(name, parent, x, y, z).AddComponent<T>();
	}

	static SpriteRenderer Picture(string name, Transform parent, string art, float x = 0, float y = 0) {
		SpriteRenderer picture = Add<SpriteRenderer>(name, parent, x, y);
		picture.sprite = Art(art);
		return picture;
	}

	static TextLabel Label(string name, Transform parent, float x, float y) {
		GameObject go = Obj(name, parent, x, y);
		// The TextMesh must come first, because TextLabel.SetText fetches it from the same object.
		go.AddComponent<TextMesh>();
		return go.AddComponent<TextLabel>();
	}

	/// <summary>
	/// Each call makes a new Sprite, so two arts of one name are different objects. Render prints
	/// only the name.
	/// </summary>
	static Sprite Art(string name) { return new Sprite { name = name }; }
	static Sprite[] Arts(params string[] names) { return names.Select(Art).ToArray(); }
}

// The start: plays the part that Unity's player plays on a phone, and no more. It builds the scenes
// "StartScreen" and "Main" out of GameObjects wired as the scripts expect, runs the frames, takes a
// player's input as typed commands and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
	/// <summary>
	/// Coin price per boat index in Boats: wood 0, inflatable 5, surfboard 10, jetski 20, and 0 for
	/// the rate-us boat (4) and the more-stars boat (5).
	/// </summary>
	static readonly int[] costs = { 0, 5, 10, 20, 0, 0 };
	/// <summary>
	/// Clip names for each scene's SoundManager, kept in this order as its clip array; the
	/// AudioSource here prints the name of whatever clip it plays.
	/// </summary>
	static readonly string[] clips = { "swoosh in", "swoosh out", "unlock", "reward", "star", "crash", "explosion", "pop" };

	static void Main (string[] args)
	{
		// An optional first argument sets the shader level, 45 if absent; int.Parse throws on
		// anything that is not an integer.
		Start (args.Length > 0 ? int.Parse (args [0]) : 45);
		Console.WriteLine (Show ());
		string line;
		// Reads commands until the input ends or a trimmed line is exactly quit; each command is
		// echoed, then its result printed.
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			Console.WriteLine ("> " + line);
			Console.WriteLine (Run (line));
		}
	}

	// A fresh game on a GPU of this shader level, on the start screen.
	public static void Start (int shaderLevel = 45)
	{
		// Reset comes first so prefs, time and ad readiness from an earlier game do not carry over
		// into this one.
		Engine.Reset ();
		SystemInfo.graphicsShaderLevel = shaderLevel;
		Engine.scenes ["StartScreen"] = BuildStartScreen;
		Engine.scenes ["Main"] = BuildMain;
		// LoadScene only queues the scene; the Frame below builds it at its end and wakes its
		// behaviours, so their Start runs on the first frame of the next command.
		SceneManager.LoadScene ("StartScreen");
		Engine.Frame ();
	}

	// Runs one command and returns what the screen shows then, or what was wrong with the command.
	public static string Run (string command)
	{
		// Splits off the first word only: "wait 2.5" gives command wait and argument 2.5, and a
		// bare "back" leaves the argument empty.
		string[] words = command.Trim ().Split (new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words [1].Trim () : "";
		float number;
		// Invariant culture so 2.5 parses the same in any locale; tap ignores the number even when
		// its label happens to be numeric.
		bool isNumber = float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		switch (words [0]) {
		case "tap":
			if (!Tap (arg)) {
				return "no button shows \"" + arg + "\"";
			}
			// The click ran outside any frame; one frame lets Update, coroutines, end-of-frame ad
			// callbacks and any queued scene load react before the screen is shown.
			Frames (Engine.frameTime);
			break;
		case "left":
		case "right":
			if (!isNumber) {
				goto default;
			}
			// Holds one finger still at x 180 (a quarter of the 720-pixel width) or 540 for that
			// many seconds: "left 2" gives 60 frames.
			Frames (number, Finger (words [0] == "left" ? Screen.width / 4 : Screen.width * 3 / 4, 0f));
			break;
		case "swipe":
			if (!isNumber) {
				goto default;
			}
			// Fifteen frames moving the finger away from the centre: "swipe 150" puts it at x 360,
			// 370 … 500 with a delta of 10 each frame; a negative number swipes left.
			for (int i = 0; i < 15; i++) {
				Frames (Engine.frameTime, Finger (Screen.width / 2 + number * i / 15f, number / 15f));
			}
			// A second with no finger, so the next frame reports the lift through GetMouseButtonUp
			// and the result settles.
			Frames (1f);
			break;
		case "back":
			// Engine.Frame clears this at its end, so Back is seen for exactly one frame.
			Input.back = true;
			Frames (Engine.frameTime);
			break;
		case "wait":
			if (!isNumber) {
				goto default;
			}
			Frames (number);
			break;
		default:
			return "unknown command: " + command;
		}
		return Show ();
	}

	static Touch Finger (float x, float dx)
	{
		// Every finger sits at height 640; only x and the horizontal delta vary.
		return new Touch { position = new Vector2 (x, 640f), deltaPosition = new Vector2 (dx, 0f) };
	}

	static void Frames (float seconds, params Touch[] fingers)
	{
		Input.touches = fingers;
		// Seconds are rounded to whole frames at 30 per second: 0.5 gives 15 frames, and half a
		// frame (1/60 s) or less gives none.
		for (int i = 0; i < Math.Round (seconds / Engine.frameTime); i++) {
			Engine.Frame ();
		}
		// Fingers are cleared outside a frame, so the next frame's input step sees them lifted.
		Input.touches = new Touch[0];
	}

	// The active button showing that text, or of that name: its onClick runs.
	public static bool Tap (string label)
	{
		// Buttons on active objects in creation order; the first whose object name, or any visible
		// text below it, equals the label wins, so of two buttons showing the same text the
		// earlier one is tapped.
		var button = Engine.All<Button> ().FirstOrDefault (b => b.gameObject.name == label || Texts (b.transform).Contains (label));
		// The listeners run at once, outside any frame.
		button?.onClick.Invoke ();
		return button != null;
	}

	static IEnumerable<string> Texts (Transform t)
	{
		var text = t.GetComponent<Text> ();
		// Depth-first, parent before children; empty texts are skipped, and activeInHierarchy also
		// silences every text under an inactive object.
		if (t.gameObject.activeInHierarchy && text != null && text.text != "") {
			yield return text.text;
		}
		for (int i = 0; i < t.childCount; i++) {
			foreach (string s in Texts (t.GetChild (i))) {
				yield return s;
			}
		}
	}

	// Every active text, the boat's heading and tilt during a run, then the buttons that can be tapped.
	public static string Show ()
	{
		var lines = new List<string> { "== " + Engine.scene + " ==" };
		var buttons = new List<string> ();
		// Objects in creation order, so lines appear in the order the builders made them; a Text
		// wins over a TextMesh on the same object.
		foreach (var go in Engine.Objects.Where (o => o.activeInHierarchy)) {
			var text = go.GetComponent<Text> ();
			string words = text?.text ?? go.GetComponent<TextMesh> ()?.text ?? "";
			// A button becomes one bracketed entry of all its visible texts, e.g. a language row
			// shows as [English ✓]; a button with no text gives [].
			if (go.GetComponent<Button> () != null) {
				buttons.Add ("[" + string.Join (" ", Texts (go.transform)) + "]");
			} else if (words != "" && !InButton (go.transform)) {
				// Only an exact red or green Text colour is named.
				string colour = text == null ? "" : text.color.Equals (Color.red) ? " (red)" : text.color.Equals (Color.green) ? " (green)" : "";
				// Labels with the default name text print bare; any other name becomes a prefix,
				// e.g. "distance: 0" on the end screen.
				lines.Add ((go.name == "text" ? "" : go.name + ": ") + words + colour);
			}
		}
		var controller = Engine.All<Controller> ().FirstOrDefault ();
		// Only while the boat root is active; Signed turns 350 degrees into -10 so small turns
		// either way read naturally.
		if (controller != null && controller.boatRoot.gameObject.activeInHierarchy) {
			lines.Add (string.Format (CultureInfo.InvariantCulture, "heading {0:0}, tilt {1:0}",
				Signed (controller.camPivot.localEulerAngles.y), Signed (controller.boatRoot.localEulerAngles.z)));
		}
		// Buttons form the last line, which is empty when none are active.
		lines.Add (string.Join (" ", buttons));
		return string.Join ("\n", lines);
	}

	static bool InButton (Transform t)
	{
		// Walks up every ancestor, so a text nested anywhere below a button counts.
		return t.parent != null && (t.parent.GetComponent<Button> () != null || InButton (t.parent));
	}

	static float Signed (float degrees)
	{
		// Maps Euler angles from 0..360 to -180..180: 350 gives -10, 180 stays 180.
		return degrees > 180f ? degrees - 360f : degrees;
	}

	static GameObject Make (string name, GameObject parent = null, bool active = true, float x = 0f, float y = 0f, float z = 0f)
	{
		var go = new GameObject (name);
		// worldPositionStays false keeps x, y, z as local offsets from the parent; a null parent
		// makes a root object.
		go.transform.SetParent (parent?.transform, false);
		go.transform.localPosition = new Vector3 (x, y, z);
		go.SetActive (active);
		return go;
	}

	static Text Label (string words, GameObject parent, string name = "text")
	{
		// The default name text makes Show print the words without a prefix.
		var text = Make (name, parent).AddComponent<Text> ();
		text.text = words;
		return text;
	}

	// A button of that name showing its label in a child Text; returns the Text.
	static Text Btn (string name, GameObject parent, UnityAction click, string words = "")
	{
		var button = Make (name, parent).AddComponent<Button> ();
		// A null click leaves the button with no listener, so tapping it from here does nothing.
		if (click != null) {
			button.onClick.AddListener (click);
		}
		// Callers reach the button itself through the returned Text's transform.parent.
		return Label (words, button.gameObject);
	}

	static void Sound ()
	{
		// Each scene builds its own sound object, since loading a scene clears every object.
		var sound = Make ("sound");
		sound.AddComponent<AudioSource> ();
		sound.AddComponent<SoundManager> ().clip = clips.Select (c => new AudioClip { name = c }).ToArray ();
	}

	static Transform Loading ()
	{
		// Built inactive with its text and spinner; the returned transform is handed to the
		// scene's script.
		var loading = Make ("loading", null, false);
		Label ("Loading...", loading);
		Make ("spinner", loading).AddComponent<RotateLoading> ();
		return loading.transform;
	}

	// Wood (free), inflatable, surfboard, jetski, the rate-us boat and the more-stars boat.
	static void Boats (GameObject parent, bool main)
	{
		for (int i = 0; i < 6; i++) {
			// On the start screen every boat is active; in Main all six start inactive under the
			// boat root.
			var boat = Make ("boat " + i, parent, !main);
			var status = boat.AddComponent<BoatStatus> ();
			// Indexes 0 to 3 follow the enum order; the two special boats are wood.
			status.type = i < 4 ? (BoatType)i : BoatType.wood;
			status.coins = costs [i];
			status.rateUs = i == 4;
			status.moreStars = i == 5;
			if (!main) {
				// Start-screen boats get radius-5 spheres that Physics.Raycast and the trigger
				// pass can hit; only the inflatable (1) gets a hull with left and right renderers.
				boat.AddComponent<Collider> ().radius = 5f;
				if (i == 1) {
					var hull = Make ("hull", boat);
					Make ("left", hull).AddComponent<MeshRenderer> ();
					Make ("right", hull).AddComponent<MeshRenderer> ();
				}
			} else if (i == 1) {
				// In Main the inflatable has an Animator and a single hull renderer, while wood,
				// surfboard and jetski each get two pieces with disabled colliders and kinematic
				// rigidbodies; the special boats get neither.
				boat.AddComponent<Animator> ();
				Make ("hull", boat).AddComponent<MeshRenderer> ();
			} else if (i < 4) {
				for (int p = 0; p < 2; p++) {
					var piece = Make ("piece " + p, boat);
					piece.AddComponent<Collider> ().enabled = false;
					piece.AddComponent<Rigidbody> ().isKinematic = true;
				}
			}
		}
	}

	static void BuildStartScreen ()
	{
		Sound ();
		var boats = Make ("boats");
		Boats (boats, false);
		// Child indexes 4 and 5 rely on Boats adding the six boats in order.
		GameObject rateUs = boats.transform.GetChild (4).gameObject, moreStars = boats.transform.GetChild (5).gameObject;
		var rateUsTexts = new[] { Make ("text", rateUs).AddComponent<TextMesh> (), Make ("text", rateUs).AddComponent<TextMesh> () };
		var rig = Make ("camera rig");
		rig.AddComponent<Animator> ();
		var cam = Make ("camera", rig, true, 0f, 0f, -10f);
		// The tag lets Camera.main find this camera.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		cam.AddComponent<EnableDepthBuffer> ();

		var language = Make ("language").AddComponent<LanguageStartScreenManager> ();
		var selection = Make ("boat selection").AddComponent<BoatSelectionManager> ();
		var start = Make ("start panel");
		var sail = Btn ("SAIL", start, language.StartScreenClick);
		var languageBtn = Btn ("LANGUAGE", start, language.LanguageScreenClick);
		var boatsBtn = Btn ("BOATS", start, selection.SelectBoatClick);
		var languagePanel = Make ("language panel", null, false);
		var content = Make ("languages", languagePanel);
		string[] names = { "English", "Español" };
		for (int i = 0; i < names.Length; i++) {
			// A copy per row: the lambda would otherwise capture the shared loop variable and both
			// rows would call SetLanguage(2).
			int index = i;
			// Btn returns the row's label Text; its parent is the button object, which also gets
			// the flag and the check mark.
			var row = Btn (names [i], content, () => language.SetLanguage (index), names [i]).transform.parent.gameObject;
			Make ("flag", row);
			Label ("✓", Make ("check", row));
		}
		var ok = Btn ("OK", languagePanel, language.LanguageOKBtnClick);
		// A root label named boat with empty text prints nothing until a script fills it.
		var boatName = Label ("", null, "boat");
		// The unlock button has no listener here and starts hidden.
		var unlock = Btn ("select", null, null);
		unlock.transform.parent.gameObject.SetActive (false);
		var costPanel = Make ("cost panel", null, false);
		var cost = Label ("", costPanel, "cost");
		language.languageScreen = languagePanel.transform;
		language.languageContent = content.transform;
		language.startScreen = start.transform;
		language.labels = new[] { sail, languageBtn, boatsBtn, boatName, unlock, ok };
		language.rateus = rateUsTexts;
		language.loading = Loading ();

		selection.boatPosInterval = 10f;
		selection.boatParent = boats.transform;
		selection.languageBtn = languageBtn.transform.parent;
		selection.sailBtn = sail.transform.parent;
		selection.selectBoatBtn = boatsBtn.transform.parent;
		selection.cam = cam.transform;
		selection.boatName = boatName;
		selection.boatInfo = costPanel.transform;
		selection.boatSelectBtn = unlock.transform.parent;
		selection.boatCost = cost;
		selection.unlock = unlock;

		var ads = Make ("ads").AddComponent<AdsManager> ();
		// Two TextMesh lines on the more-stars boat; the video-ready one starts inactive, so the
		// screen first shows "no video yet".
		ads.noads = Make ("text", moreStars);
		ads.noads.AddComponent<TextMesh> ().text = "no video yet";
		ads.adsReady = Make ("text", moreStars, false);
		ads.adsReady.AddComponent<TextMesh> ().text = "video ready";
		ads.stars = Make ("reward star", null, false);
		ads.stars.AddComponent<SimpleRotation> ();
		ads.infoBox = Make ("reward panel", null, false);
		Label ("You won 3 stars!", ads.infoBox);
		ads.totalStars = Label ("", ads.infoBox, "stars");
		ads.selectBoatBtn = unlock.transform.parent.gameObject;
		ads.boats = boats;
		ads.boatName = boatName.gameObject;

		var materials = Make ("materials").AddComponent<MaterialManager> ();
		// Nine materials paired by index with nine occlusion textures, and seven colours each:
		// colors[3] is (0.43, 0.5, 1) and disColors[3] is (1, 0.43, 0).
		materials.materials = Enumerable.Range (0, 9).Select (i => new Material { name = "material " + i }).ToArray ();
		materials.oclusion = Enumerable.Range (0, 9).Select (i => new Texture2D { name = "occlusion " + i }).ToArray ();
		materials.shaderLow = new Shader { name = "low" };
		materials.shaderNormal = new Shader { name = "dissolve" };
		materials.colors = Enumerable.Range (0, 7).Select (i => new Color (i / 7f, 0.5f, 1f)).ToArray ();
		materials.disColors = Enumerable.Range (0, 7).Select (i => new Color (1f, i / 7f, 0f)).ToArray ();
		materials.rockColor = new Color (0.4f, 0.4f, 0.4f);
		materials.noiseTex = new Texture2D { name = "noise" };
		materials.rockAO = new Texture2D { name = "rock occlusion" };
		materials.dissolveinterp = 0.5f;
		materials.dissolve = 200f;
		materials.matStar = new Material { name = "star" };
		materials.waterHigh = Make ("water high", null, false).transform;
		materials.waterLow = Make ("water low", null, false).transform;
	}

	static void BuildMain ()
	{
		Sound ();
		var pivot = Make ("camera pivot");
		pivot.AddComponent<Rigidbody> ();
		// The camera sits 45 up and 10 back from the pivot, and the boat root 35 up and 8 ahead of
		// it.
		var cam = Make ("camera", pivot, true, 0f, 45f, -10f);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		var root = Make ("boat root", pivot, true, 0f, 35f, 8f);
		root.AddComponent<BlockCollider> ();
		// The boat root's radius-1 sphere is what the trigger pass tests against each star and
		// rock.
		root.AddComponent<Collider> ().radius = 1f;
		Boats (root, true);
		var sea = Make ("sea");

		// Each block carries a star 8 out, and a rock 8 out at 30 degrees from it.
		var blocks = Make ("blocks").AddComponent<BlockManager> ();
		for (int i = 0; i < 3; i++) {
			var block = Make ("block " + i, blocks.gameObject).AddComponent<Block> ();
			var star = Make ("star", block.gameObject, true, 0f, 0f, 8f);
			star.tag = "star";
			star.AddComponent<Collider> ().radius = 1f;
			star.AddComponent<MeshRenderer> ();
			block.star = star.AddComponent<Star> ();
			// 4 and 6.93 are 8·sin 30° and 8·cos 30°; star and rock centres are about 4.1 apart,
			// more than their radii's sum of 2, so they never trigger each other.
			Make ("rock", block.gameObject, true, 4f, 0f, 6.93f).AddComponent<Collider> ().radius = 1f;
		}
		var tutorial = Make ("tutorial", null, false);
		blocks.tutorialPanel = tutorial.transform;
		blocks.tutoRight = Label ("", tutorial);
		blocks.tutoLeft = Label ("", tutorial);
		blocks.okLabel = Btn ("OK", tutorial, blocks.HideTutorial);

		var controller = Make ("game").AddComponent<Controller> ();
		controller.camPivot = pivot.transform;
		controller.boatRoot = root.transform;
		controller.boatTrail = Make ("trail").transform;
		controller.boatDust = Make ("dust").transform;
		controller.boatSplat = Make ("splat").transform;
		controller.boatExplode = Make ("explosion", null, false).transform;
		controller.seaHigh = Make ("sea high", sea, false).transform;
		controller.seaLow = Make ("sea low", sea, false).transform;
		controller.torqueSpeed = 1f;
		controller.boatRotSpeed = 2f;
		controller.torqueInterval = 0.1f;
		controller.maxTorque = 1.5f;
		controller.boatRotInterval = 2f;
		var end = Make ("end screen", null, false);
		controller.endScreen = end.transform;
		controller.sea = sea.transform;
		controller.blockManager = blocks.transform;
		// Each end-screen label is handed over twice, as the Text and as its transform.
		controller.currentScore = Label ("0", end, "stars won");
		controller.sessionScore = controller.currentScore.transform;
		controller.currentDistance = Label ("0", end, "distance");
		controller.distance = controller.currentDistance.transform;
		controller.bestTxt = Label ("", end);
		controller.bestDistance = controller.bestTxt.transform;
		controller.homeTxt = Btn ("HOME", end, controller.MainMenuClick);
		controller.sailTxt = Btn ("SAIL", end, controller.RestartButtonClick);
		controller.moreGamesTxt = Btn ("MORE GAMES", end, controller.MoreGamesClick);
		controller.godRay = Make ("god ray", null, false).transform;
		controller.loading = Loading ();
	}
}

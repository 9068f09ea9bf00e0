/*
 * Builds the menu and game scenes from plain GameObjects when they load: Register ties each scene
 * name and build index to its builder, and each builder makes the objects the scripts find by tag
 * or through Instance and wires references into their fields. Both scenes share Common's camera,
 * background, fade image and title text, and the Options and Theme buttons.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes in code, in Unity's place: just the objects that the game's scripts look
/// up or are given, with their tags, references and buttons.
/// </summary>
public static class Scenes
{
	public const string Menu = "GlobalMenuScene";
	public const string Game = "GameScene";

	/// <summary>Build indexes: the options' reset loads index 2, the menu.</summary>
	public static void Register()
	{
		SceneManager.RegisterScene(1, Game, BuildGame);
		SceneManager.RegisterScene(2, Menu, BuildMenu);
	}

	static void BuildMenu()
	{
		Common("Block Puzzle");
		var manager = new GameObject("Manager").AddComponent<GlobalMenuSceneManager>();
		// Five decoration cells take colour indexes 2 to 6; the cell made at i = 4 reads colour 6.
		for (int i = 0; i < 5; i++)
		{
			GameObject cell = Make("MenuCell" + i, null, "GlobalMenuCells");
			cell.AddComponent<Image>();
			cell.AddComponent<GlobalMenuCell>().colorIndex = 2 + i;
		}
		Button("Play", manager.Play);
		MenuButtons();
		Button("Info", () => InfoController.Instance.OpenMenu());
	}

	static void BuildGame()
	{
		// The shared title doubles as the score text, renamed so the screen prints it as Score.
		Text score = Common("0");
		score.name = "Score";

		// Tagged Manager, the tag the screen looks up to reach the boards.
		GameObject manager = Make("Manager", null, "Manager");
		var gameManager = manager.AddComponent<GameManager>();
		// GridManager sits beside GameManager because GameManager's Start fetches it from its own
		// object.
		var gridManager = manager.AddComponent<GridManager>();
		var gridController = manager.AddComponent<GridController>();
		var sounds = manager.AddComponent<PuzzleSoundsRef>();

		gridManager.cellPrefab = Resources.Load<GameObject>("Prefabs/Cell").GetComponent<PuzzleCell>();
		// Root positions are in world units; the small boards are scaled to half size, and the
		// next piece to 0.4.
		gridManager.rootMainGrid = Root("MainGrid", -2.25f, 3f, 1f);
		gridManager.rootMiniGrid = Root("MiniGrid", -1.8f, -2.6f, .5f);
		gridManager.rootMiniGridNext = Root("MiniGridNext", .2f, -2.6f, .4f);
		gridManager.rootItemGrid = Root("ItemGrid", 1.8f, -2.6f, .5f);
		GameObject itemTxt = Make("ItemText");
		itemTxt.AddComponent<Text>().text = "Item!";
		Serialized.Set(gridManager, "itemTxt", itemTxt.GetComponent<Text>());
		Serialized.Set(gridManager, "borderItemTxt", Make("BorderItem").AddComponent<Image>());

		gridController.effectCell = Resources.Load<GameObject>("Prefabs/EffectCell");
		gridController.highlightCell = Resources.Load<GameObject>("Prefabs/HighlightCell");

		sounds.clic = Resources.Load<AudioClip>("Sounds/clic");
		sounds.destroyBlockCell = Resources.Load<AudioClip>("Sounds/destroyBlockCell");
		sounds.usingItem = Resources.Load<AudioClip>("Sounds/usingItem");
		sounds.cancelPutBlockOnGrid = Resources.Load<AudioClip>("Sounds/cancelPutBlockOnGrid");
		// The valid-put sounds are every clip under Sounds whose name begins with validPut,
		// however many there are.
		sounds.validPutBlockOnGrid = Resources.LoadAll<AudioClip>("Sounds").Where(c => c.name.StartsWith("validPut")).ToArray();

		GameObject panel = Make("PanelGameOver");
		// Hidden until the game ends; children made under the panel hide with it.
		panel.SetActive(false);
		var gameOver = panel.AddComponent<PanelGameOver>();
		Serialized.Set(gameOver, "txtScore", Make("txtScore", panel).AddComponent<Text>());
		Serialized.Set(gameOver, "txtBestScore", Make("txtBestScore", panel).AddComponent<Text>());
		Serialized.Set(gameOver, "pnlBackImg", Make("Backdrop", panel).AddComponent<Image>());
		Serialized.Set(gameOver, "btnHome", Button("Home", gameManager.GoToMenu, panel));

		gameManager.scoreText = score;
		gameManager.panelGameOver = gameOver;
		gameManager._puzzleSoundRef = sounds;
		gameManager._gridController = gridController;
		MenuButtons();
	}

	/// <summary>Camera, themed background and text, and the fade image, in both scenes.</summary>
	static Text Common(string title)
	{
		// The MainCamera tag is what Camera.main finds.
		var camera = Make("Main Camera", null, "MainCamera").AddComponent<Camera>();
		camera.orthographicSize = 4.8f;
		camera.transform.position = new Vector3(0, 0, -10);
		Make("Background", null, "ThemaBackground").AddComponent<Image>();
		Image fade = Make("Fade", null, "FadeSprite").AddComponent<Image>();
		// Fully transparent and disabled until a fade uses it.
		fade.color = new Color(0, 0, 0, 0);
		fade.enabled = false;
		Text text = Make("Title", null, "ThemaText").AddComponent<Text>();
		text.text = title;
		return text;
	}

	static void MenuButtons()
	{
		Button("Options", () => OptionsController.Instance.OpenMenu());
		Button("Theme", () => ThemaController.Instance.OpenMenu());
	}

	static GameObject Root(string name, float x, float y, float scale)
	{
		GameObject root = Make(name);
		root.transform.position = new Vector3(x, y, 0);
		root.transform.localScale = new Vector3(scale, scale, 1);
		return root;
	}

	static Button Button(string name, Action onClick, GameObject parent = null)
	{
		GameObject go = Make(name, parent);
		// Each button gets an Image, so it counts as reachable while that image is enabled.
		go.AddComponent<Image>();
		var button = go.AddComponent<Button>();
		button.onClick.AddListener(onClick);
		return button;
	}

	static GameObject Make(string name, GameObject parent = null, string tag = null)
	{
		var go = new GameObject(name);
		// Keeps local coordinates under the parent rather than the world position.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		if (tag != null) go.tag = tag;
		return go;
	}
}

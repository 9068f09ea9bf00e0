using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The game scene's start and state: loads the saved theme, builds the boards, deals the first
/// pieces, keeps the score and ends the game.
/// </summary>
public class GameManager : MonoBehaviour
{
	public enum GameState { player, computer, gameover, tuto }

	// Input waits until the first piece has moved in.
	public GameState gameState = GameState.computer;
	public bool isTutoOpen = false;

	// A same-colour group of at least this many cells clears.
	public int cellCombos = 4;
	// Points for each cleared coloured cell, before the random multiplier.
	public int cellValue = 10;
	// Ascending clear sizes: clearing more than a higher one can deal more kinds of item.
	public int[] comboCatchItem = { 4, 6, 8, 10, 12, 14 };

	[HideInInspector]
	public int actualScore;

	public Text scoreText;
	public PanelGameOver panelGameOver;
	public PuzzleSoundsRef _puzzleSoundRef;
	public GridController _gridController;
	public BlockPatterns _blockPatterns = new BlockPatterns();
	public GameColors _gameColors = new GameColors();

	GridManager _gridManager;

	void Start()
	{
		_gridManager = GetComponent<GridManager>();

		ThemaController.Instance.LoadSavingThema();
		_gridManager.Init();
		_gridController.Init();
		AddScore(0);

		_gridManager.CreateBlockPattern();
		_gridManager.CreateItemPattern(true);
	}

	public void ChangeState(GameState newState)
	{
		gameState = newState;

		if (newState == GameState.gameover)
		{
			GameOver();
		}
	}

	/// <summary>
	/// Saves a new best score before the panel shows it and before the score milestones are checked.
	/// </summary>
	void GameOver()
	{
		InfoPlayer infoPlayer = Singleton<InfoPlayer>.Instance;
		if (actualScore > infoPlayer.GetBestScore())
		{
			infoPlayer.SetBestScore(actualScore);
		}

		panelGameOver.SetTextGameOverPanel(actualScore.ToString(), infoPlayer.GetBestScore().ToString());
		panelGameOver.OpenGameOverPanel();
		ThemaController.Instance.CheckScoreToUnlockSkin();
	}

	public void AddScore(int points)
	{
		actualScore += points;
		scoreText.text = actualScore.ToString();
	}

	/// <summary>
	/// The game-over panel's Home button.
	/// </summary>
	public void GoToMenu()
	{
		SceneManager.LoadScene("GlobalMenuScene");
	}
}

/*
 * Builds and drives four cell grids: a 10x10 board, two 5x5 previews for the current and next
 * block, and a 3x3 item preview. Each grid is made of PuzzleCell instances placed through a rect
 * map rotated 270 degrees. Init must run first; it builds the grids and arms firstGrid, so the
 * first CreateBlockPattern call fills the next preview and then calls itself once to push that
 * block into the current preview. Each later call moves the next block into the current preview
 * through InsertNextinMini, which ends by asking the game manager for game over or a return to
 * play. Every cell in this file is coloured through InitCell, where colour index 6 marks an item
 * cell whose icon follows actualItem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


using Gamelogic;
using Gamelogic.Grids;
using DG.Tweening;
using System;

public class GridManager : GLMonoBehaviour
{
	GameManager _gameManager;

	public PuzzleCell cellPrefab;

	//root grids
	public GameObject rootMainGrid;
	public GameObject rootMiniGrid;
    public GameObject rootMiniGridNext;
    public GameObject rootItemGrid;

    //grids
    [HideInInspector]
	public RectGrid<PuzzleCell> mainGrid;
	[HideInInspector]
	public IMap<RectPoint> mainMap;

	[HideInInspector]
	public RectGrid<PuzzleCell> miniGrid;
	[HideInInspector]
	public IMap<RectPoint> miniMap;

    [HideInInspector]
    public RectGrid<PuzzleCell> miniGridNext;
    [HideInInspector]
    public IMap<RectPoint> miniMapNext;

    [HideInInspector]
    public RectGrid<PuzzleCell> itemGrid;
    [HideInInspector]
    public IMap<RectPoint> itemMap;

    /// <summary>
    /// True from Init until the first CreateBlockPattern call, which uses it to skip the coroutine
    /// and the pop-in tween and to recurse once.
    /// </summary>
    bool firstGrid = false;
    [HideInInspector]
    public List<RectPoint> miniGridOccupedCellsList = new List<RectPoint>();
    [HideInInspector]
    public List<RectPoint> miniGridNextOccupedCellsList = new List<RectPoint>();
    [HideInInspector]
    public List<RectPoint> itemGridOccupedCellsList = new List<RectPoint>();
    [HideInInspector]
    public BlockPatterns.ItemsType actualItem;

    [SerializeField]
    Text itemTxt;
    [SerializeField]
    Image borderItemTxt;

    public void Init()
	{
        // GameManager must sit on the same GameObject; pattern tables, sprites, score and state
        // changes are all reached through it.
        _gameManager = GetComponent<GameManager>();

		BuildMainGrid();
		BuildMiniGrid();
        BuildMiniGridNext();
        BuildItemGrid();

        // Set only after building, so the next CreateBlockPattern call takes the first-fill path.
        firstGrid = true;
	}
		
	void BuildMainGrid()
	{
		mainGrid = RectGrid<PuzzleCell>.Rectangle(10, 10);
		// The map turns grid points into local positions sized by the prefab's Dimensions; the
		// 270-degree rotation sets which way rows and columns run on screen.
		mainMap = new RectMap(cellPrefab.Dimensions).Rotate(270); 

		foreach(var point in mainGrid)
		{
			var cell = Instantiate(cellPrefab);
			var pos = mainMap[point];

			// Parent is set before local scale and position, so both are taken relative to the
			// root.
			cell.transform.parent = rootMainGrid.transform;
			cell.transform.localScale = Vector3.one; //shame the default is zero?!
			cell.transform.localPosition = pos;
			cell.name = point.ToString();

            // Board cells start at colour index 1 and pass true for the main-grid sprite; the
            // three preview grids start at index 0 instead.
            InitCell(cell, 1, true);
            mainGrid[point] = cell; 
		}
	}

    void BuildMiniGrid()
    {
        miniGrid = RectGrid<PuzzleCell>.Rectangle(5, 5);
        miniMap = new RectMap(cellPrefab.Dimensions).Rotate(270);

        foreach (var point in miniGrid)
        {
            var cell = Instantiate(cellPrefab);
            var pos = miniMap[point];

            cell.transform.parent = rootMiniGrid.transform;
            cell.transform.localScale = Vector3.one; //shame the default is zero?!
            cell.transform.localPosition = pos;
            cell.name = point.ToString();

            InitCell(cell, 0, false);
            miniGrid[point] = cell;
        }
    }

    void BuildMiniGridNext()
    {
        miniGridNext = RectGrid<PuzzleCell>.Rectangle(5, 5);
        miniMapNext = new RectMap(cellPrefab.Dimensions).Rotate(270);

        foreach (var point in miniGridNext)
        {
            var cell = Instantiate(cellPrefab);
            var pos = miniMapNext[point];

            cell.transform.parent = rootMiniGridNext.transform;
            cell.transform.localScale = Vector3.one; //shame the default is zero?!
            cell.transform.localPosition = pos;
            cell.name = point.ToString();

            InitCell(cell, 0, false);
            miniGridNext[point] = cell;
        }
    }

    void BuildItemGrid()
    {
        itemGrid = RectGrid<PuzzleCell>.Rectangle(3, 3);
        itemMap = new RectMap(cellPrefab.Dimensions).Rotate(270);

        foreach (var point in itemGrid)
        {
            var cell = Instantiate(cellPrefab);
            var pos = itemMap[point];

            cell.transform.parent = rootItemGrid.transform;
            cell.transform.localScale = Vector3.one; //shame the default is zero?!
            cell.transform.localPosition = pos;
            cell.name = point.ToString();

            InitCell(cell, 0, false);
            itemGrid[point] = cell;
        }
    }


    public void CreateBlockPattern()
    {
        // StartCoroutine runs InsertNextinMini up to its first yield right away, so it copies the
        // old next block before the list is cleared below.
        if(!firstGrid)
            StartCoroutine(InsertNextinMini());

        miniGridNextOccupedCellsList.Clear();

        // Random.Range with ints excludes the upper bound, so the index runs from 0 to count - 1
        // and is cast straight to the enum.
        Array blocksArray = Enum.GetValues(typeof(BlockPatterns.PatternsType));
        BlockPatterns.PatternsType blockClass = (BlockPatterns.PatternsType)UnityEngine.Random.Range(0, blocksArray.Length);

        int colorCellNum = UnityEngine.Random.Range(2, ThemaController.Instance.allCellColors.Length);
        List<PuzzleCell> blockPatten = new List<PuzzleCell>();
        // Row i and column j of a pattern map to miniGridNext point (i, j), so patterns must fit
        // in 5x5.
        int[][] currentPattern = _gameManager._blockPatterns.Patterns(blockClass);

        for (int i = 0; i < currentPattern.Length; i++)
        {
            for (int j = 0; j < currentPattern[i].Length; j++)
            {
                // Each cell the pattern covers is reset to colour 0 first, so cells left empty in
                // this shape lose the previous block's colour.
                InitCell(miniGridNext[new RectPoint(i, j)], 0, false);

                if (currentPattern[i][j] > 0)
                {
                    // Colours come from index 2 up to Length - 2, which keeps the last colour out.
                    // allCellColors always holds 7 colours, so indices 2 to 5; item (6) is never dealt.
                    colorCellNum = UnityEngine.Random.Range(2, ThemaController.Instance.allCellColors.Length - 1);
                    RectPoint blockPoint = new RectPoint(i, j);

                    InitCell(miniGridNext[blockPoint], colorCellNum, false);
                    miniGridNextOccupedCellsList.Add(blockPoint);
                    blockPatten.Add(miniGridNext[blockPoint]);
                }
            }
        }

        // On the first fill the recursive call sees firstGrid false, so it pushes this block into
        // miniGrid and deals a fresh next block; only that second pass animates.
        if (firstGrid)
        {
            firstGrid = false;
            CreateBlockPattern();
        }
        else
        {
            float duration = 0.2f;

            foreach (PuzzleCell part in blockPatten)
            {
                Transform actualTrans = part.transform;
                actualTrans.localScale = new Vector3(1f, 1f, 1f);

                // From() tweens from 0.1 scale back to the 1 set just above, so each new cell
                // grows in over 0.2 s.
                actualTrans.DOScale(new Vector3(.1f, .1f, 1f), duration).From();
            }
        }
    }


    public void CreateItemPatternForDebug()
    {
        CreateItemPattern(false, 8);
    }

    /// <summary>
    /// nothing = true empties the item slot; numberInListPattern is the exclusive upper bound of
    /// the rolled item index, so the default 2 allows indices 0 and 1 and the debug call's 8 allows
    /// 0 to 7.
    /// </summary>
    public void CreateItemPattern(bool nothing = false, int numberInListPattern = 2)
    {
        itemTxt.enabled = !nothing;

        if (!nothing)
        {
            borderItemTxt.color = ThemaController.Instance.allCellColors[6];
            // Colour subtraction works per channel, so only alpha drops by 0.5, for example from 1
            // to 0.5.
            borderItemTxt.color -= new Color(0, 0, 0, .5f);
            borderItemTxt.enabled = !nothing;
            borderItemTxt.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

            // Four yoyo loops of 0.4 s grow the border to 2x and back twice, 1.6 s in all, and end
            // at scale 1 before HideBorder runs.
            borderItemTxt.gameObject.transform.DOScale(new Vector3(2f, 2f, 1f), .4f).SetLoops(4, LoopType.Yoyo).OnComplete(HideBorder);
        }
        else
        {
            HideBorder();
        }

        itemGridOccupedCellsList.Clear();

        int minId = 0;
        actualItem = (BlockPatterns.ItemsType)UnityEngine.Random.Range(minId, numberInListPattern);

        // Integer division gives one reroll per full 1000 points, capped at 5: 3400 gives 3
        // rerolls and 7200 gives 5.
        int score = _gameManager.actualScore / 1000;
        if (score >= 5)
        {
            score = 5;
        }

        if (score != 0)
        {

            // Nothing is kept once rolled, so when Nothing lies in the rolled range each extra
            // roll is another chance to end on it, and higher scores make an empty item more
            // likely.
            for (int i = 0; i < score; i++)
            {
                if(actualItem == BlockPatterns.ItemsType.Nothing)
                {
                    break;
                }

                actualItem = (BlockPatterns.ItemsType)UnityEngine.Random.Range(minId, numberInListPattern);
            }
        }

        if (nothing)
        {
            actualItem = BlockPatterns.ItemsType.Nothing;
        }

        // Only the label and border are hidden here; the fill loop below still runs with the
        // ItemsForms shape for Nothing.
        if(actualItem == BlockPatterns.ItemsType.Nothing)
        {
            itemTxt.enabled = false;
            HideBorder();
        }

        List<PuzzleCell> itemArea = new List<PuzzleCell>();
        // Item shapes index itemGrid the same way block patterns index the previews, so they must
        // fit in 3x3.
        int[][] currentPattern = _gameManager._blockPatterns.ItemsForms(actualItem);

        for (int i = 0; i < currentPattern.Length; i++)
        {
            for (int j = 0; j < currentPattern[i].Length; j++)
            {
                InitCell(itemGrid[new RectPoint(i, j)], 0, false);

                if (currentPattern[i][j] > 0)
                {
                    RectPoint blockPoint = new RectPoint(i, j);

                    // Colour 6 makes InitCell show the item icon for actualItem, which is already
                    // set at this point.
                    InitCell(itemGrid[blockPoint], 6, false);
                    itemGridOccupedCellsList.Add(blockPoint);
                    itemArea.Add(itemGrid[blockPoint]);
                }
            }
        }

        float duration = 0.2f;

        foreach (PuzzleCell part in itemArea)
        {
            Transform actualTrans = part.transform;
            actualTrans.localScale = new Vector3(1f, 1f, 1f);

            actualTrans.DOScale(new Vector3(.1f, .1f, 1f), duration).From();
        }
       
    }

    void HideBorder()
    {
        borderItemTxt.enabled = false; 
    }

    /// <summary>
    /// Both preview grids share the same 5x5 points, so next-grid points index miniGrid directly.
    /// </summary>
    IEnumerator InsertNextinMini()
    {
        miniGridOccupedCellsList.Clear();
        foreach (RectPoint point in miniGrid)
        {
            InitCell(miniGrid[point], 0, false);
        }

        //var element (cada cell seleccionada)
        List<PuzzleCell> blockPatten = new List<PuzzleCell>();
        foreach (RectPoint nextCell in miniGridNextOccupedCellsList)
        {
            // Only the colour index is copied, so miniGridNext keeps its own cells until
            // CreateBlockPattern recolours them.
            InitCell(miniGrid[nextCell], miniGridNext[nextCell].TileColor, false);
            miniGridOccupedCellsList.Add(nextCell);
            blockPatten.Add(miniGrid[nextCell]);
        }

        float duration = 0.2f;
        // World-space start point for the move: the next preview's root shifted by (0.25, -0.25).
        Vector3 offset = rootMiniGridNext.transform.position + (new Vector3(0.25f, -0.25f, 0f));

        foreach (PuzzleCell part in blockPatten)
        {
            Transform actualTrans = part.transform;
            // Each copied cell flies from that point to its own place while growing from 0.45 to
            // full scale over 0.2 s.
            actualTrans.DOMove(offset, duration).From(); 
            actualTrans.localScale = new Vector3(1f , 1f, 1f);
            actualTrans.DOScale(new Vector3(.45f, .45f, 1f), duration).From();
        }

        // Game over is checked only after the 0.2 s move has finished.
        yield return new WaitForSeconds(duration);
        CheckIfGameOver();
    }

    public void CheckIfGameOver()
    {
         if (_gameManager._gridController.CheckGameOver())
        {
            _gameManager.ChangeState(GameManager.GameState.gameover);
        }
        else
        {
            // When the board is still playable, control goes to the tutorial state if the tutorial
            // is open, otherwise to the player state.
            if (!_gameManager.isTutoOpen)
            {
                _gameManager.ChangeState(GameManager.GameState.player);
            }
            else
            {
                _gameManager.ChangeState(GameManager.GameState.tuto);
            }
        }
    }


    /// <summary>
    /// cellColorIndex indexes the theme palette and is also passed to ChangeSprite with onMainGrid.
    /// </summary>
    public void InitCell(PuzzleCell cell, int cellColorIndex, bool onMainGrid)
	{		
		cell.TileColor = cellColorIndex;
		cell.Color = ThemaController.Instance.allCellColors[cellColorIndex];
        cell.IsMoving = false;

        _gameManager._gameColors.ChangeSprite(cell.gameObject, cellColorIndex, onMainGrid);

        // Only item-coloured cells show itemIcon, and its sprite comes from actualItem.
        if (cellColorIndex == 6)
        {
            cell.itemIcon.SetActive(true);
            InitCellWhenItem(cell);
        }
        else
        {
            cell.itemIcon.SetActive(false);
        }
	}

    void InitCellWhenItem(PuzzleCell cell)
    {
        SpriteRenderer iconRenderer = cell.itemIcon.GetComponent<SpriteRenderer>();
        // The sprite sheet is loaded by path on each call, and its slices must follow the
        // ItemsType order because the enum's integer value picks the slice.
        Sprite[] itemSprites = Resources.LoadAll<Sprite>("Items/itemsBlocks");
        iconRenderer.sprite = itemSprites[(int)actualItem];
    }

    public void RotateGrid(int degrees)
    {
        // Only the map is replaced; cells already placed keep their localPosition.
        miniMap = miniMap.Rotate180();
    }
}

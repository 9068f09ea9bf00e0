/*
 * Runs the drag-and-drop turn of the puzzle. In the player state, a press picks up the mini
 * pattern grid, or the item grid when an item is pending. Dragging moves the grid and previews
 * where it would land on the main grid, and release tries to write it into the main grid. A
 * placement succeeds only if every occupied cell lands on a main cell with TileColor 1, the value
 * cleared cells are reset to. A mini placement then clears matching groups and may grant an item,
 * while an item placement clears cells by the item's shape. Init must run before Update, which
 * reads the cached managers.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Gamelogic;
using Gamelogic.Grids;

public class GridController : GLMonoBehaviour
{
    /// <summary>
    /// Pooled prefab spawned once per cleared main cell in DestroyMatchedCells. It is handed that
    /// cell's colour and sprite before the cell is reset.
    /// </summary>
    public GameObject effectCell;
    /// <summary>
    /// Pooled prefab used for the placement preview. DespawnHighlight recycles every live instance
    /// of it at once.
    /// </summary>
    public GameObject highlightCell;

    //Component
    GameManager _gameManager;
    /// <summary>
    /// Both managers are fetched from this same GameObject in Init. Every grid, map and
    /// occupied-cell list used below comes from _gridManager.
    /// </summary>
    GridManager _gridManager;

    //Local Variable
    Vector3 miniGridOScale;
    /// <summary>
    /// Resting position of the mini grid root, stored once in Init. The touch offset is measured
    /// from it, and MiniGridReturn tweens the grid back to it after each drop.
    /// </summary>
    Vector3 miniGridOPos;
    Vector3 miniGridLastPosition;

    /// <summary>
    /// Resting scale and position of the item grid, kept apart from the mini grid's so each returns
    /// to its own place.
    /// </summary>
    Vector3 itemGridOScale;
    Vector3 itemGridOPos;
    Vector3 itemGridLastPosition;


    /// <summary>
    /// Tells which grid the current drag moves: 0 is none, 1 is the mini grid and 2 is the item
    /// grid. The move, drop, scoring and return code all switch on it.
    /// </summary>
    int movingGrid;

    /// <summary>
    /// True only between a press that hit a grid cell and the next release. While it is set, Update
    /// moves the grid every frame, and DeSelectMiniBlockPattern ignores releases when it is not
    /// set.
    /// </summary>
    bool screenIsTouch;

    //Drag & Drop Pattern
    Vector3 posTouchOnGrid;

    /// <summary>
    /// Caches the managers and the grids' resting transforms. It must run before the first Update,
    /// or _gameManager is still null there.
    /// </summary>
    public void Init()
    {
        _gameManager = GetComponent<GameManager>();
        _gridManager = GetComponent<GridManager>();

        miniGridOScale = _gridManager.rootMiniGrid.transform.localScale;
        miniGridOPos = _gridManager.rootMiniGrid.transform.position;

        itemGridOScale = _gridManager.rootItemGrid.transform.localScale;
        itemGridOPos = _gridManager.rootItemGrid.transform.position;
    }

    void Update()
    {
        // Input is ignored outside the player state, so after a successful drop switches to the
        // computer state, no new drag can start until the state returns to player.
        if (_gameManager.gameState == GameManager.GameState.player)
        {
            // Within one frame the checks run in press, move, release order, so a press and
            // release in the same frame still go through a full pick-up and drop.
            if (Input.GetMouseButtonDown(0))
            {
                SelectMiniBlockPattern();
            }

            if (screenIsTouch)
            {
                MoveMiniBlockPattern();
            }

            if (Input.GetMouseButtonUp(0))
            {
                DeSelectMiniBlockPattern();
            }
        }
    }

    void SelectMiniBlockPattern()
    {
        //minigrid
        movingGrid = 0;

        // The screen point is projected in the mini grid's own space, and miniMap returns the
        // nearest grid point. A tap outside the grid yields a point that Contains rejects.
        Vector3 worldPoint = GridBuilderUtils.ScreenToWorld(_gridManager.rootMiniGrid, Input.mousePosition);
        RectPoint closestPoint = _gridManager.miniMap[worldPoint];

        if (_gridManager.miniGrid.Contains(closestPoint))
        {
            screenIsTouch = true;
            // The picked-up grid grows to the main grid's scale over 0.1 seconds, so its cells
            // match the main cells they will cover.
            _gridManager.rootMiniGrid.transform.DOScale(_gridManager.rootMainGrid.transform.localScale, 0.1f);
            // posTouchOnGrid stores the touched cell's centre relative to the grid's resting
            // position. Subtracting it while dragging keeps that cell under the pointer rather
            // than snapping the grid's origin to it.
            posTouchOnGrid = _gridManager.miniGrid[closestPoint].Center - miniGridOPos;

            movingGrid = 1;
        }

        //ability grid 
        Vector3 worldPointItemGrid = GridBuilderUtils.ScreenToWorld(_gridManager.rootItemGrid, Input.mousePosition);
        RectPoint closestPointItemGrid = _gridManager.itemMap[worldPointItemGrid];

        // The item grid is tested after the mini grid and only while an item is pending. If both
        // are hit, the item grid wins, because it overwrites movingGrid and the touch offset.
        if (_gridManager.itemGrid.Contains(closestPointItemGrid) && _gridManager.actualItem != BlockPatterns.ItemsType.Nothing)
        {
            screenIsTouch = true;
            _gridManager.rootItemGrid.transform.DOScale(_gridManager.rootMainGrid.transform.localScale, 0.1f);
            posTouchOnGrid = _gridManager.itemGrid[closestPointItemGrid].Center - itemGridOPos;

            movingGrid = 2;
        }
    }

    void MoveMiniBlockPattern()
    {
        // Only the ray's origin is used, which is the world point under the pointer at the
        // camera's near plane.
        Ray touchPosInWorldSpace = Camera.main.ScreenPointToRay(Input.mousePosition);

        switch (movingGrid)
        {
            case 1:
                // The extra 0.6 on Y lifts the grid above the pointer so the finger does not hide
                // the piece.
                _gridManager.rootMiniGrid.transform.position = touchPosInWorldSpace.origin - posTouchOnGrid + new Vector3(0, 0.6f, 0);
                HighlightPositionOnGrid(_gridManager.rootMiniGrid, miniGridLastPosition, _gridManager.miniGrid, _gridManager.miniGridOccupedCellsList);
                break;
            case 2:
                _gridManager.rootItemGrid.transform.position = touchPosInWorldSpace.origin - posTouchOnGrid + new Vector3(0, 0.6f, 0);
                HighlightPositionOnGrid(_gridManager.rootItemGrid, itemGridLastPosition, _gridManager.itemGrid, _gridManager.itemGridOccupedCellsList);
                break;
        }
    }

    /// <summary>
    /// Previews a drop at the grid's current position. The test is all-or-nothing, so if any
    /// occupied cell misses the main grid or lands on a non-free cell, no highlight is shown.
    /// </summary>
    void HighlightPositionOnGrid(GameObject rootMGrid, Vector3 mGridLastPos, RectGrid<PuzzleCell> mGrid, List<RectPoint> miniGridOccupedList)
    {
        //cek highlight
        Vector3 mGridPos = rootMGrid.transform.position;
        // Skips the rebuild when the root sits at the given last position.
        if (mGridLastPos == mGridPos)
        {
            return;
        }

        // Old highlights are cleared first, so a position that fails the test leaves no stale
        // preview behind.
        DespawnHighlight();

        //validasi highlight
        mGridLastPos = mGridPos;

        List<PuzzleCell> validListForHighlight = new List<PuzzleCell>();

        foreach (var cell in miniGridOccupedList)
        {
            // Turns the cell's local offset into a position relative to the main grid root so
            // mainMap can find the main cell under it. For example, with the root at (5,0,0), a
            // local offset of (1,0,0) and the main root at (2,0,0), the lookup point is (4,0,0).
            Vector3 testStackPos = rootMGrid.transform.position + mGrid[cell].transform.localPosition - _gridManager.rootMainGrid.transform.position;

            var testCell = _gridManager.mainMap[testStackPos];

            if (_gridManager.mainGrid.Contains(testCell))
            {
                if (_gridManager.mainGrid[testCell].TileColor != 1)
                {
                    return;
                }
                else
                {
                    validListForHighlight.Add(_gridManager.mainGrid[testCell]);
                }
            }
            else
            {
                return;
            }
        }

        //tampilkan highlight
        foreach (PuzzleCell cell in validListForHighlight)
        {
            // Highlights take the colour and sprite of the main cell under them, not of the
            // dragged piece.
            var go = highlightCell.Spawn(cell.transform.position, Quaternion.identity);
            go.GetComponent<HighlightCell>().Active(cell.Color, cell.GetComponentInChildren<SpriteRenderer>().sprite);
        }


    }

    void DespawnHighlight()
    {
        ObjectPool.RecycleAll(highlightCell);
    }

    void DeSelectMiniBlockPattern()
    {
        if (!screenIsTouch)
        {
            return;
        }

        screenIsTouch = false;

        switch (movingGrid)
        {
            case 1:
                // CheckGridInsert runs immediately while the coroutine's arguments are built, so
                // the main grid is already updated before the return tween starts.
                StartCoroutine(MiniGridReturn(CheckGridInsert(_gridManager.miniGridOccupedCellsList, _gridManager.rootMiniGrid.transform.position, _gridManager.miniGrid), _gridManager.rootMiniGrid, miniGridOPos, miniGridOScale));
                break;
            case 2:
                StartCoroutine(MiniGridReturn(CheckGridInsert(_gridManager.itemGridOccupedCellsList, _gridManager.rootItemGrid.transform.position, _gridManager.itemGrid), _gridManager.rootItemGrid, itemGridOPos, itemGridOScale));
                break;
        }
    }

    /// <summary>
    /// Commits a drop. Every occupied cell is checked first, and nothing changes unless all of them
    /// land on free main cells. With an empty point list, the loop is skipped and the drop counts
    /// as valid.
    /// </summary>
    bool CheckGridInsert(List<RectPoint> insertGridPoints, Vector3 insertGridPos, RectGrid<PuzzleCell> insertGridCell)
    {
        List<RectPoint> validPointOnMain = new List<RectPoint>();
        List<int> validColorCell = new List<int>();

        foreach (var cell in insertGridPoints)
        {
            Vector3 testStackPos = insertGridPos + insertGridCell[cell].transform.localPosition - _gridManager.rootMainGrid.transform.position;

            RectPoint testCell = _gridManager.mainMap[testStackPos];

            if (_gridManager.mainGrid.Contains(testCell))
            {
                if (_gridManager.mainGrid[testCell].TileColor != 1)
                {
                    return false;
                }
                else
                {
                    DespawnHighlight();

                    validPointOnMain.Add(testCell);
                    // The dragged cell's colour is paired by index with its target point, so the
                    // write loop below can apply colours in the same order.
                    validColorCell.Add(insertGridCell[cell].TileColor);
                }
            }
            else
            {
                return false;
            }
        }

        Singleton<SoundManager>.Instance.RandomizeSfx(_gameManager._puzzleSoundRef.validPutBlockOnGrid);

        // The state switch comes before the main grid is written, and Update stops taking input
        // from this point.
        _gameManager.ChangeState(GameManager.GameState.computer);

        //valid
        for (int i = 0; i < validPointOnMain.Count; i++)
        {
            _gridManager.InitCell(_gridManager.mainGrid[validPointOnMain[i]], validColorCell[i], true);
        }

        //clear grid
        foreach (var cell in insertGridCell)
        {
            // Every cell of the dragged grid is reset to colour 0, not just the occupied ones, so
            // the grid returns empty.
            _gridManager.InitCell(insertGridCell[cell], 0, false);
        }

        //cek completed cell
        switch (movingGrid)
        {
            case 1:
                CheckValidComboCell(validPointOnMain);
                break;
            case 2:
                ItemEffects(validPointOnMain);
                break;
        }

        return true;
    }

    /// <summary>
    /// Returns true only when the current mini pattern fits nowhere. Each free main cell is tried
    /// as the landing spot of the pattern's first occupied point. This reads element 0, so the
    /// occupied list must not be empty.
    /// </summary>
    public bool CheckGameOver()
    {
        List<RectPoint> validSpawnList = new List<RectPoint>();

        foreach (RectPoint cell in _gridManager.mainGrid)
        {
            if (_gridManager.mainGrid[cell].TileColor == 1)
            {
                // The offset makes the first pattern point land on cell. For example, with a first
                // point of (1,0) and cell (3,2), the offset is (-2,-2), so the pattern point (1,1)
                // maps to (3,3).
                RectPoint firstSpawnCell = _gridManager.miniGridOccupedCellsList[0] - cell;
                bool patternFits = true;
                foreach (RectPoint item in _gridManager.miniGridOccupedCellsList)
                {
                    var newPoint = item - firstSpawnCell;
                    
                    if (_gridManager.mainGrid.Contains(newPoint))
                    {
                        if (_gridManager.mainGrid[newPoint].TileColor == 1)
                        {
                            validSpawnList.Add(cell);
                        }
                        else
                        {
                            patternFits = false;
                            break;
                        }
                    }
                    else
                    {
                        patternFits = false;
                        break;
                    }
                }

                if (patternFits)
                {
                    // One anchor where every point is inside the grid and free is enough to mean
                    // the game is not over.
                    return false;
                }
            }
        }
        return true;//cek gameover
    }


    /// <summary>
    /// Collects the main cells hit by the pending item, measured from the points just written. A
    /// HashSet drops cells hit more than once, and the item grid is then refilled.
    /// </summary>
    void ItemEffects(List<RectPoint> newInsert)
    {
        HashSet<RectPoint> validCellToDestroy = new HashSet<RectPoint>();
        switch (_gridManager.actualItem)
        {
            case BlockPatterns.ItemsType.HorizontaleLine:
                foreach (RectPoint cell in newInsert)
                {
                    // Takes every main point whose X matches an inserted point, which is the whole
                    // line through it along that axis.
                    var itemPoints = _gridManager.mainGrid.Where(x => x.BasePoint.X == cell.X);//hor
                    validCellToDestroy.AddRange(itemPoints);
                }
                break;
            case BlockPatterns.ItemsType.VerticaleLine:
                foreach (RectPoint cell in newInsert)
                {
                    var itemPoints = _gridManager.mainGrid.Where(x => x.BasePoint.Y == cell.Y);//ver
                    validCellToDestroy.AddRange(itemPoints);
                }
                break;
            case BlockPatterns.ItemsType.LittleBomb:
                foreach (RectPoint validCell in newInsert)
                {
                    if (!validCellToDestroy.Contains(validCell))
                    {
                        // Each step costs 1 and the range is 1, which takes the inserted point and
                        // the points one step away. Points already collected are skipped as
                        // centres, which saves repeat searches.
                        var validPoints = Algorithms.GetPointsInRange(_gridManager.mainGrid, validCell, (point) => true, (p, q) => 1, 1);
                        validCellToDestroy.AddRange(validPoints);
                    }
                }
                break;
            case BlockPatterns.ItemsType.BigBomb:
                foreach (RectPoint validCell in newInsert)
                {
                    if (!validCellToDestroy.Contains(validCell))
                    {
                        var validPoints = Algorithms.GetPointsInRange(_gridManager.mainGrid, validCell, (point) => true, (p, q) => 1, 2);
                        validCellToDestroy.AddRange(validPoints);
                    }
                }
                break;
            // Clears the placed cells plus every cell of the most common colour among 2 to 5. The
            // strict comparison makes ties go to the lower colour. For example, counts 3, 5, 5 and
            // 1 for colours 2 to 5 pick colour 3. If none of those colours is present, finalColor
            // stays 0.
            case BlockPatterns.ItemsType.SelectedColor:
                validCellToDestroy.AddRange(newInsert);

                int tmpTotal = 0;
                int biggestTotal = 0;
                int finalColor = 0;
                //count color in Grid
                for (int i = 2; i <= 5; ++i)
                {
                    foreach (RectPoint cell in _gridManager.mainGrid)
                    {
                        if (_gridManager.mainGrid[cell].TileColor == i)
                        {
                            tmpTotal += 1;
                        }
                    }

                    if (biggestTotal < tmpTotal)
                    {
                        biggestTotal = tmpTotal;
                        finalColor = i;
                    }

                    tmpTotal = 0;
                }

                foreach (RectPoint cell in _gridManager.mainGrid)
                {
                    if (!validCellToDestroy.Contains(cell))
                    {
                        if (_gridManager.mainGrid[cell].TileColor == finalColor)
                        {
                            validCellToDestroy.Add(cell);
                        }
                    }
                }
                break;
            case BlockPatterns.ItemsType.DoubleDiagonale:
                foreach (RectPoint cell in newInsert)
                {
                    // Combines both line rules, taking every point sharing X or Y with an inserted
                    // point.
                    var itemPoints = _gridManager.mainGrid.Where(x => (x.BasePoint.X == cell.X || x.BasePoint.Y == cell.Y));//hor-ver
                    validCellToDestroy.AddRange(itemPoints);
                }
                break;
            case BlockPatterns.ItemsType.ConnectedCells:
                foreach (RectPoint cell in newInsert)
                {
                    if (!validCellToDestroy.Contains(cell))
                    {
                        // Gathers every non-free cell linked to the inserted point through
                        // non-free neighbours, using CheckConnected as the link rule.
                        var connectedCells = Algorithms.GetConnectedSet(_gridManager.mainGrid, cell, CheckConnected);
                        validCellToDestroy.AddRange(connectedCells);
                    }
                }
                break;
        }

        // The game-over check and the item-grid refill happen before the collected cells are
        // cleared.
        _gridManager.CheckIfGameOver();

        Singleton<SoundManager>.Instance.PlaySingle(_gameManager._puzzleSoundRef.usingItem);

        _gridManager.CreateItemPattern(true, 2);

        DestroyCellsInMainGrid(validCellToDestroy);
    }

    /// <summary>
    /// Finds each connected same-colour group, matched with CheckMatch, whose size reaches
    /// cellCombos, and clears them all together. If fewer than cellCombos cells qualify in total,
    /// nothing happens.
    /// </summary>
    void CheckValidComboCell(List<RectPoint> newInsert)
    {
        HashSet<RectPoint> validCellToDestroy = new HashSet<RectPoint>();

        foreach (RectPoint cell in _gridManager.mainGrid)
        {
            if (!validCellToDestroy.Contains(cell))
            {
                var connectedMatchedCell = Algorithms.GetConnectedSet(_gridManager.mainGrid, cell, CheckMatch);

                if (connectedMatchedCell.Count >= _gameManager.cellCombos)
                {
                    validCellToDestroy.AddRange(connectedMatchedCell);
                }
            }
        }

        if (validCellToDestroy.Count < _gameManager.cellCombos)
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlaySingle(_gameManager._puzzleSoundRef.destroyBlockCell);

        //create bomb for next spawn
        if (_gridManager.actualItem == BlockPatterns.ItemsType.Nothing)
        {
            // If no item is pending, this grants one. Thresholds in comboCatchItem are tried from
            // last to first, and itemTotal starts at the enum's value count and drops by one per
            // threshold missed, never going below 2. For example, with 8 values and thresholds
            // {3,5,8}, clearing 6 cells fails 8 and passes 5, so it creates item 7.
            int itemTotal = System.Enum.GetValues(typeof(BlockPatterns.ItemsType)).Length;

            List<int> reverseList = _gameManager.comboCatchItem.ToList();

            reverseList.Reverse();

            foreach (int i in reverseList)
            {
                if (itemTotal <= 2)//start index Ability random
                {
                    itemTotal = 2;
                }

                if (validCellToDestroy.Count > i)
                {
                    _gridManager.CreateItemPattern(false, itemTotal);
                    break;
                }

                itemTotal--;
            }
        }

        DestroyCellsInMainGrid(validCellToDestroy);
    }

    /// <summary>
    /// Scores only cells whose colour is above 1, but clears the whole set. For example, with
    /// cellValue 10, 6 coloured cells and a multiplier of 1.25, the score is 75. The cast truncates
    /// the fraction.
    /// </summary>
    void DestroyCellsInMainGrid(HashSet<RectPoint> groupConnectedCell)
    {
        HashSet<RectPoint> comboCell = new HashSet<RectPoint>();

        foreach (RectPoint cell in groupConnectedCell)
        {
            if (_gridManager.mainGrid[cell].TileColor > 1)
            {
                comboCell.Add(cell);
            }
        }

        float tmpRandomMultiplier = Random.Range(1f, 1.4f);

        float finalValue = _gameManager.cellValue * comboCell.Count * tmpRandomMultiplier;

        _gameManager.AddScore((int)finalValue);

        DestroyMatchedCells(groupConnectedCell);
    }

    /// <summary>
    /// Link rule for colour groups: both cells must be non-free and share a colour.
    /// </summary>
    bool CheckMatch(RectPoint p, RectPoint q)
    {
        if (_gridManager.mainGrid[p].TileColor == 1)
        {
            return false;
        }

        if (_gridManager.mainGrid[q].TileColor == 1)
        {
            return false;
        }

        return _gridManager.mainGrid[p].TileColor == _gridManager.mainGrid[q].TileColor;
    }

    /// <summary>
    /// Link rule for ConnectedCells: any two non-free cells link, whatever their colour.
    /// </summary>
    bool CheckConnected(RectPoint p, RectPoint q)
    {
        if (_gridManager.mainGrid[p].TileColor == 1)
        {
            return false;
        }

        if (_gridManager.mainGrid[q].TileColor == 1)
        {
            return false;
        }

        return true;
    }

    bool CheckTotalBomb(RectPoint p, RectPoint q)
    {
        return true;
    }

    /// <summary>
    /// The effect is spawned before InitCell resets the cell to 1, so it captures the old colour
    /// and sprite. spawnCount gives each effect its running index in the set.
    /// </summary>
    void DestroyMatchedCells(IEnumerable<RectPoint> connectedSet)
    {
        int spawnCount = 0;
        foreach (var point in connectedSet)
        {
            PuzzleCell cell = _gridManager.mainGrid[point];

            if (cell != null)
            {
                var newCell = effectCell.Spawn(cell.transform.position, Quaternion.identity);
                newCell.GetComponent<EffectCell>().Active(cell.Color, cell.GetComponentInChildren<SpriteRenderer>().sprite, spawnCount);

                spawnCount++;

                _gridManager.InitCell(cell, 1, true);
            }

        }
    }

    /// <summary>
    /// Tweens the dragged grid back to its resting position and scale, then waits the same 0.1
    /// seconds. Only after a successful mini-grid drop does it build a new block pattern. A failed
    /// drop plays the cancel sound instead.
    /// </summary>
    IEnumerator MiniGridReturn(bool createNewPattern, GameObject rootGrid, Vector3 posO, Vector3 scale0)
    {
        float duration = 0.1f;
        rootGrid.transform.DOMove(posO, duration);
        rootGrid.transform.DOScale(scale0, duration);

        yield return new WaitForSeconds(duration);

        if (createNewPattern)
        {
            switch (movingGrid)
            {
                case 1:
                    _gridManager.CreateBlockPattern();
                    break;
                case 2:
                    break;
            }

            yield break;
        }

        Singleton<SoundManager>.Instance.PlaySingle(_gameManager._puzzleSoundRef.cancelPutBlockOnGrid);
    }
}

/*
 * Builds a dungeon floor at runtime. A cellular automaton on a small grid picks which cells hold
 * rooms, and each live cell becomes a Leaf of random size placed offsetLeafs tiles apart, joined
 * to its neighbours by halls. The leaves become merged floor, hall, wall and surrounding ground
 * meshes, each gets a ProceduralRoom with a start, end or weighted random config, and a NavMesh is
 * baked over the result. Offline or on the Photon master client the whole pipeline runs in Awake,
 * and the master then sends the leaf RoomContainers through a buffered RPC. Other clients rebuild
 * the same geometry and configs from those containers in GetRooms without running the generator.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.AI;


/// <summary>
/// Coordinates are kept at three scales: grid cells in grid and gridWay, tiles (cell index times
/// offsetLeafs) in Leaf positions and wordGrid, and world units (tile times offsetTile) for every
/// instantiated object.
/// </summary>
public class ProceduralGenerate : Photon.MonoBehaviour
{
    public string nameLevel;
    public string nameLevelStart;
    /// <summary>
    /// Holds the grid size in grid and the range for the number of seed cells; the upper bound is
    /// exclusive because it goes through the integer Random.Range.
    /// </summary>
    public Count maps;
    [Header("Prefabs envierment")]
    public GameObject planePref;
    public GameObject planeOnWallPref;
    public GameObject planeOnAnglePref;
    public GameObject doorPref;
    public GameObject[] wallPrefs;
    /// <summary>
    /// Each read picks a prefab at random, so every wall segment is chosen independently; wallPrefs
    /// needs at least one element.
    /// </summary>
    public GameObject wallPref
    {
        get
        {
            int index = UnityEngine.Random.Range(0, wallPrefs.Length);
            return wallPrefs[index];
        }
    }
    public GameObject groundPref;



    [Header("Enemy setting")]
    public bool bossFloor;
    public GameObject boss;
    public string nextFloor;

    /// <summary>
    /// Returns an index into enemySet in the range 0 to enemySet.Count - 1.
    /// </summary>
    public int GetRandomSetEnemy() {
        return UnityEngine.Random.Range(0, enemySet.Count);
    }


    [Header("Rooms setting")]
    public RoomConfig startRoomConfig;
    public RoomConfig endRoomConfig;
    /// <summary>
    /// Number of seed cells placed by the last CreateGrid; MapGenerator also reads it to decide
    /// whether an empty result should be drawn again.
    /// </summary>
    private int countRooms;
    /// <summary>
    /// Room layout on the coarse grid, sized maps.grid.x by maps.grid.y: 1 marks a cell that holds
    /// a room and 0 an empty cell.
    /// </summary>
    private int[,] grid;
    /// <summary>
    /// Step distances from the start room's cell as produced by FindWay.
    /// </summary>
    private int[,] gridWay;
    /// <summary>
    /// Tile-level occupancy covering all leaves and their halls, 1 where floor exists; ShowGround
    /// fills every 0 with ground.
    /// </summary>
    private int[,] wordGrid;








    [Header("Map Setting")]
    public int minLeafSize = 3;
    public int maxLeafSize = 6;
    /// <summary>
    /// World units per tile; every tile index is multiplied by it when objects are placed.
    /// </summary>
    public float offsetTile = 5f;
    /// <summary>
    /// Tiles between neighbouring grid cells: with 15 a leaf at cell (2, 1) starts at tile (30,
    /// 15). Leaves stay apart only while it exceeds the largest leaf side, and it is cast to int
    /// when positions are mapped back to cells.
    /// </summary>
    public float offsetLeafs = 15;
    /// <summary>
    /// Distance a wall is pushed from a border tile's centre toward the outside; with the defaults
    /// it is half of offsetTile, which puts walls on tile edges.
    /// </summary>
    public float offsetWall = 2.5f;
    /// <summary>
    /// Number of automaton generations run in CreateGrid.
    /// </summary>
    public int countIteration = 20;
    [Header("Leafs")]
    public List<Leaf> leafs = new List<Leaf>();
    public List<EnemyCount> enemySet = new List<EnemyCount>();
    public List<EnviermentRoom> roomConfigs = new List<EnviermentRoom>();
    public List<ProceduralRoom> rooms = new List<ProceduralRoom>();
    /// <summary>
    /// Non-master clients in a Photon room skip generation here and wait for GetRooms. The order
    /// matters: SettingRooms needs the roomGO objects made by ShowLeafs, the bake needs all
    /// geometry in place, and SendRooms needs the config indexes that SettingRooms writes.
    /// </summary>
    private void Awake()
    {
        Core.proceduralGenerate = this;
        if (!PhotonNetwork.inRoom)
        {
            MapGenerator();
            ShowLeafs();
            ShowGround();
            SettingRooms();
            BakeNavMesh();
        }
        else {
            if (PhotonNetwork.isMasterClient)
            {
                MapGenerator();
                ShowLeafs();
                ShowGround();
                SettingRooms();
                BakeNavMesh();
                SendRooms();
            }
        }

    }
    public void Start()
    {
        DisactiveRooms();
    }
    /// <summary>
    /// Disables every room except rooms[0]; on the generation path that is the start room, because
    /// SettingRooms adds it first.
    /// </summary>
    public void DisactiveRooms()
    {
        for (int i = 1; i < rooms.Count; i++)
        {
            rooms[i].SetActive(false);
        }
    }
    /// <summary>
    /// Enables the rooms whose leaf sits exactly one grid step (offsetLeafs tiles) left, right,
    /// above or below the given room and disables all others; the given room itself is left as it
    /// is. For a room at (30, 15) the checked positions are (45, 15), (15, 15), (30, 30) and (30,
    /// 0).
    /// </summary>
    public void ActiveNearRoom(ProceduralRoom room)
    {
        Point center = room.leaf.position;
        Point[] enterPoints = new Point[4];
        enterPoints[0] = new Point(center.x + offsetLeafs, center.y);
        enterPoints[1] = new Point(center.x - offsetLeafs, center.y);
        enterPoints[2] = new Point(center.x, center.y + offsetLeafs);
        enterPoints[3] = new Point(center.x, center.y - offsetLeafs);
        foreach (ProceduralRoom r in rooms)
        {
            if (room == r)
            {
                continue;
            }
            Point _center = r.leaf.position;
            bool enter = false;
            for (int i = 0; i < enterPoints.Length; i++)
            {

                if (_center.x == enterPoints[i].x && _center.y == enterPoints[i].y)
                {
                    enter = true;
                    break;
                }
                else
                {
                    // enter ends true only when a match breaks the loop; each non-matching point
                    // resets it.
                    enter = false;
                }
            }
            r.SetActive(enter);

        }
    }
    private void OnDestroy()
    {
        // Clears the shared reference so Core no longer points at this destroyed instance.
        Core.proceduralGenerate = null;
    }
    /// <summary>
    /// Produces grid, leafs and their halls; halls come last because CreateHalls reads the settled
    /// grid and looks leaves up by cell.
    /// </summary>
    public void MapGenerator()
    {
        CreateGrid();
        CreateLeafs();
        // The automaton can clear every cell: then the grid is drawn again (a lone cell never stays).
        while (leafs.Count == 0 && countRooms > 1)
        {
            CreateGrid();
            CreateLeafs();
        }
        CreateHalls();
    }

    [System.Serializable]
    public class Count
    {
        public int minimum;
        public int maximum;
        public Point grid;

        public Count(int min, int max, Point _grid)
        {
            minimum = min;
            maximum = max;
            grid = _grid;
        }
        /// <summary>
        /// Upper bound exclusive: minimum 2 and maximum 5 yield 2, 3 or 4.
        /// </summary>
        public int GetRandom()
        {
            return UnityEngine.Random.Range(minimum, maximum);
        }
    }
    /// <summary>
    /// Lists every cell coordinate of the matrix as a Vector2, row by row, whatever the cell values
    /// are; CreateGrid uses it as the pool of free cells.
    /// </summary>
    public List<Vector2> MatrixToList(int[,] grid)
    {
        List<Vector2> res = new List<Vector2>();
        for (int i = 0; i < grid.GetLength(0); i++)
        {
            for (int j = 0; j < grid.GetLength(1); j++)
            {
                res.Add(new Vector2(i, j));
            }
        }
        return res;
    }
    /// <summary>
    /// Seeds countRooms distinct random cells, evolves them for countIteration generations with a
    /// four-neighbour automaton, then clears any cell left with no live orthogonal neighbour.
    /// </summary>
    private void CreateGrid()
    {

        grid = new int[maps.grid.x, maps.grid.y];
        int[,] nextStepGrid = new int[maps.grid.x, maps.grid.y];
        countRooms = UnityEngine.Random.Range(maps.minimum, maps.maximum);

        List<Vector2> freeCells = MatrixToList(grid);
        for (int i = 0; i < countRooms; i++)
        {
            int random = UnityEngine.Random.Range(0, freeCells.Count);
            Vector2 room = freeCells[random];
            grid[(int)room.x, (int)room.y] = 1;
            // Removing each drawn cell keeps the seeds distinct; the draw needs countRooms to be
            // no larger than the number of cells.
            freeCells.Remove(room);
        }
        // Reset after each cell; counts only live cells among the four orthogonal neighbours that
        // lie inside the grid.
        int countNeighbors = 0;
        for (int it = 0; it < countIteration; it++)
        {
            for (int x = 0; x < maps.grid.x; x++)
            {
                for (int y = 0; y < maps.grid.y; y++)
                {
                    for (int i = -1; i <= 1; i++)
                    {
                        for (int j = -1; j <= 1; j++)
                        {
                            // |i| + |j| equal to 1 keeps just the four orthogonal offsets,
                            // excluding the cell itself and the diagonals.
                            if (Mathf.Abs(i) + Mathf.Abs(j) != 2 && Mathf.Abs(i) + Mathf.Abs(j) != 0)
                            {

                                if ((x + i >= 0 && x + i < maps.grid.x) && (y + j >= 0 && y + j < maps.grid.y))
                                {
                                    if (grid[x + i, y + j] != 0)
                                    {
                                        countNeighbors++;
                                    }
                                }
                            }


                        }
                    }
                    // A live cell survives with 1 to 3 live neighbours and an empty cell is born
                    // only with exactly 3; an empty cell with 2 stays empty, and any cell with 4
                    // ends empty.
                    if (countNeighbors < 1 || countNeighbors > 3)
                    {
                        nextStepGrid[x, y] = 0;
                    }
                    else if (grid[x, y] == 0 && countNeighbors != 3)
                    {
                        nextStepGrid[x, y] = 0;
                    }
                    else
                    {
                        nextStepGrid[x, y] = 1;
                    }
                    countNeighbors = 0;
                }
            }
            // Results go to nextStepGrid first and are copied afterwards, so every cell of one
            // generation is judged against the same previous state.
            for (int x = 0; x < maps.grid.x; x++)
            {
                for (int y = 0; y < maps.grid.y; y++)
                {
                    grid[x, y] = nextStepGrid[x, y];
                }
            }
        }

        // This cleanup can run in place: a cell cleared here had no live neighbours, so clearing
        // it cannot change the count of any live cell.
        for (int x = 0; x < maps.grid.x; x++)
        {
            for (int y = 0; y < maps.grid.y; y++)
            {
                for (int i = -1; i <= 1; i++)
                {
                    for (int j = -1; j <= 1; j++)
                    {
                        if (Mathf.Abs(i) + Mathf.Abs(j) != 2 && Mathf.Abs(i) + Mathf.Abs(j) != 0)
                        {

                            if ((x + i >= 0 && x + i < maps.grid.x) && (y + j >= 0 && y + j < maps.grid.y))
                            {
                                if (grid[x + i, y + j] != 0)
                                {
                                    countNeighbors++;
                                }
                            }
                        }


                    }
                }
                if (countNeighbors < 1)
                {
                    grid[x, y] = 0;
                }
                countNeighbors = 0;
            }


        }
    }


    /// <summary>
    /// Turns each live cell into a Leaf of random width and height at cell index times offsetLeafs
    /// in tile units; leafs is only appended to, never cleared.
    /// </summary>
    private void CreateLeafs()
    {
        for (int x = 0; x < maps.grid.x; x++)
        {
            for (int y = 0; y < maps.grid.y; y++)
            {
                if (grid[x, y] == 1)
                {
                    int height = UnityEngine.Random.Range(minLeafSize, maxLeafSize);
                    int width = UnityEngine.Random.Range(minLeafSize, maxLeafSize);
                    Leaf leaf = new Leaf(width, height, new Point(x * offsetLeafs, y * offsetLeafs));
                    leafs.Add(leaf);
                }
            }
        }
    }
    /// <summary>
    /// For every live cell that has a leaf, visits the 3x3 block around it within bounds, passes
    /// each live cell's leaf and its direction to Leaf.CreateHall, then marks the leaf completed.
    /// </summary>
    private void CreateHalls()
    {
        for (int x = 0; x < maps.grid.x; x++)
        {
            for (int y = 0; y < maps.grid.y; y++)
            {
                if (grid[x, y] == 1)
                {
                    Leaf leaf = findLeaf(x, y);
                    if (leaf != null)
                    {
                        for (int i = x - 1; i <= x + 1; i++)
                        {
                            if (i < maps.grid.x && i >= 0)
                            {
                                for (int j = y - 1; j <= y + 1; j++)
                                {
                                    if (j < maps.grid.y && j >= 0)
                                    {
                                        if (grid[i, j] == 1)
                                        {
                                            Leaf otherLeaf = this.findLeaf(i, j);
                                            Direction direction = findDirection(x, y, i, j);
                                            leaf.CreateHall(otherLeaf, direction);
                                        }
                                    }
                                }
                            }

                        }
                        leaf.completed = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Linear search for the tile position that CreateLeafs gave this cell; returns null when no
    /// leaf was made there.
    /// </summary>
    private Leaf findLeaf(int x, int y)
    {
        foreach (Leaf l in leafs)
        {
            if (l.position.Equals(new Point(x * offsetLeafs, y * offsetLeafs)))
            {
                return l;
            }
        }
        return null;
    }
    /// <summary>
    /// Direction of (x2, y2) as seen from (x, y): +y is Up, +x is Right, -y is Down, and any other
    /// pair falls through to Left.
    /// </summary>
    private Direction findDirection(int x, int y, int x2, int y2)
    {
        if (x == x2 && y + 1 == y2)
        {
            return Direction.Up;
        }
        else if (x + 1 == x2 && y == y2)
        {
            return Direction.Right;
        }
        else if (x == x2 && y - 1 == y2)
        {
            return Direction.Down;
        }

        return Direction.Left;
    }
    /// <summary>
    /// For each leaf builds a room root, a merged floor under Plane, one merged object per valid
    /// hall, and the walls. The root sits at the centre of the leaf's tiles: x = 30 and w = 4 give
    /// (30 + 1.5) * 5 = 157.5 in world units.
    /// </summary>
    private void ShowLeafs()
    {
        foreach (Leaf l in leafs)
        {
            int x, z, w, h;
            x = l.position.x;
            z = l.position.y;
            w = l.width;
            h = l.height;
            l.roomGO = CreateEmptyObject("Room " + leafs.IndexOf(l), new Vector3(x + (w - 1) / 2f, 0, z + (h - 1) / 2f) * offsetTile);


            GameObject roomPlane = CreateEmptyObject("Plane", l.roomGO.transform);

            // Tile bounds of the leaf, with the max values exclusive.
            int xMin, xMax, yMin, yMax;
            xMin = l.position.x;
            xMax = l.position.x + l.width;
            yMin = l.position.y;
            yMax = l.position.y + l.height;
            for (int i = xMin; i < xMax; i++)
            {
                for (int j = yMin; j < yMax; j++)
                {
                    GameObject plane = null;
                    Quaternion quaternion = new Quaternion();
                    // GetPlane picks the prefab and rotation for this tile from where it lies in
                    // the leaf.
                    GetPlane(i, j, xMin, yMin, xMax, yMax, ref plane, ref quaternion, l);
                    GameObject obj = Instantiate(plane,
                        new Vector3(i * offsetTile,
                        0,
                        j * offsetTile),
                        quaternion);
                    obj.transform.SetParent(roomPlane.transform);

                }
            }

            CreateSubMesh(roomPlane, true);

            // Sized to all halls so that IndexOf(r) lines up with it; halls failing TrueRectangle
            // leave a null entry.
            l.hallsGo = new GameObject[l.halls.Count];
            foreach (Rectangle r in l.halls)
            {
                if (r.TrueRectangle())
                {
                    int index = (l.halls.IndexOf(r));
                    l.hallsGo[index] = CreateEmptyObject("Hall " + index, l.roomGO.transform);
                    // right and bottom serve as width and height from left and top, so a hall
                    // covers tiles left to left + right - 1 by top to top + bottom - 1.
                    for (int i = r.left; i < r.left + r.right; i++)
                    {
                        for (int j = r.top; j < r.top + r.bottom; j++)
                        {
                            GameObject obj = Instantiate(planePref,
                                new Vector3(i * offsetTile,
                                0,
                                j * offsetTile),
                                Quaternion.identity);
                            obj.transform.SetParent(l.hallsGo[index].transform);
                        }
                    }
                    CreateSubMesh(l.hallsGo[index], true);
                }
            }
            CreateWalls(l);


        }
    }
    /// <summary>
    /// Corners are tested first, so a corner tile gets planeOnAnglePref rather than an edge piece.
    /// The Y rotation marks the side: 90 for the xMin column, 270 for xMax - 1, 0 for the yMin row
    /// and 180 for yMax - 1, and each corner takes the angle shown for it. Tiles where
    /// leaf.IsStartHall is true are then forced back to the plain tile.
    /// </summary>
    private void GetPlane(int i, int j, int xMin, int yMin, int xMax, int yMax, ref GameObject plane, ref Quaternion quaternion, Leaf leaf)
    {
        if (i == xMin && j == yMin)
        {
            plane = planeOnAnglePref;
            quaternion = Quaternion.Euler(0, 90, 0);
        }
        else if (i == xMax - 1 && j == yMax - 1)
        {
            plane = planeOnAnglePref;
            quaternion = Quaternion.Euler(0, 270, 0);
        }
        else if (i == xMax - 1 && j == yMin)
        {
            plane = planeOnAnglePref;
            quaternion = Quaternion.Euler(0, 0, 0);
        }
        else if (i == xMin && j == yMax - 1)
        {
            plane = planeOnAnglePref;
            quaternion = Quaternion.Euler(0, 180, 0);
        }
        else if (i == xMin)
        {
            plane = planeOnWallPref;
            quaternion = Quaternion.Euler(0, 90, 0);
        }
        else if (i == xMax - 1)
        {
            plane = planeOnWallPref;
            quaternion = Quaternion.Euler(0, 270, 0);
        }
        else if (j == yMin)
        {
            plane = planeOnWallPref;
            quaternion = Quaternion.Euler(0, 0, 0);
        }
        else if (j == yMax - 1)
        {
            plane = planeOnWallPref;
            quaternion = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            plane = planePref;
            quaternion = Quaternion.Euler(0, 0, 0);
        }
        if (leaf.IsStartHall(new Point(i, j)))
        {
            plane = planePref;
            quaternion = Quaternion.Euler(0, 0, 0);
        }
    }

    /// <summary>
    /// Bounds come from leaf extents only, max exclusive. Every tile from 10 before to 10 past
    /// those bounds that is not floor in wordGrid gets a ground tile at height 4.51, and all of
    /// them are merged into one Grounds object; with maxX 60 the x range is -10 to 69.
    /// </summary>
    private void ShowGround()
    {
        int maxX = 0;
        int maxY = 0;
        foreach (Leaf leaf in leafs)
        {
            int actuallyX = leaf.position.x + leaf.width;
            int actuallyY = leaf.position.y + leaf.height;
            if (maxX < actuallyX)
            {
                maxX = actuallyX;
            }
            if (maxY < actuallyY)
            {
                maxY = actuallyY;
            }
        }
        wordGrid = new int[maxX, maxY];

        // Leaf tiles and their hall tiles are marked 1 so no ground is placed over them.
        foreach (Leaf leaf in leafs)
        {
            for (int x = leaf.position.x; x < leaf.position.x + leaf.width; x++)
            {
                for (int y = leaf.position.y; y < leaf.position.y + leaf.height; y++)
                {
                    wordGrid[x, y] = 1;
                }
            }
            foreach (Rectangle rect in leaf.halls)
            {
                for (int i = rect.left; i < rect.left + rect.right; i++)
                {
                    for (int j = rect.top; j < rect.top + rect.bottom; j++)
                    {
                        wordGrid[i, j] = 1;
                    }
                }
            }
        }

        GameObject grounds = CreateEmptyObject("Grounds", Vector3.zero);
        for (int x = -10; x < maxX + 10; x++)
        {
            for (int y = -10; y < maxY + 10; y++)
            {
                // Tiles outside wordGrid are filled without indexing it, which keeps the array
                // access in range.
                if (x < 0 || x >= maxX)
                {
                    GameObject obj = Instantiate(groundPref,
                                new Vector3(x * offsetTile,
                                4.51f,
                                y * offsetTile),
                                Quaternion.identity);
                    obj.transform.SetParent(grounds.transform);
                    continue;
                }
                else if (y < 0 || y >= maxY)
                {
                    GameObject obj = Instantiate(groundPref,
                                new Vector3(x * offsetTile,
                                4.51f,
                                y * offsetTile),
                                Quaternion.identity);
                    obj.transform.SetParent(grounds.transform);
                    continue;

                }
                if (wordGrid[x, y] == 0)
                {
                    GameObject obj = Instantiate(groundPref,
                                new Vector3(x * offsetTile,
                                4.51f,
                                y * offsetTile),
                                Quaternion.identity);
                    obj.transform.SetParent(grounds.transform);
                }
            }

        }
        CreateSubMesh(grounds, true);
    }
    /// <summary>
    /// Places walls along a leaf's border tiles, swaps in a door where IsStartHall reports a hall,
    /// adds side walls along each hall, then merges the Walls object.
    /// </summary>
    private void CreateWalls(Leaf l)
    {
        GameObject walls = CreateEmptyObject("Walls", l.roomGO.transform);
        float offset = offsetWall;
        for (int i = l.position.x; i < l.position.x + l.width; i++)
        {
            // The step height - 1 visits only the first and last rows: position.y 30 and height 4
            // give j = 30 and 33. The first row takes -offsetWall and the last +offsetWall,
            // pushing both walls to the outer edge.
            for (int j = l.position.y; j < l.position.y + l.height; j += l.height - 1)
            {
                offset = (j != l.position.y ? offsetWall : -offsetWall);
                // A door replaces the wall where IsStartHall is true for this border tile, except
                // in the leaf's first column.
                if (l.IsStartHall(new Point(i, j)) && (i != l.position.x && i != l.position.x + l.height))
                {
                    GameObject obj = Instantiate(doorPref,
                            new Vector3(i * offsetTile,
                            0,
                            j * offsetTile + offset),
                            Quaternion.identity);
                    // The ProceduralDoor part is moved under the room root before the door goes
                    // under Walls, so it stays out of the hierarchy that is merged with
                    // destroyAllChildren set.
                    obj.GetComponentInChildren<ProceduralDoor>().transform.SetParent(l.roomGO.transform);
                    obj.transform.SetParent(walls.transform);
                }
                else
                {
                    GameObject obj = Instantiate(wallPref,
                            new Vector3(i * offsetTile,
                            0,
                            j * offsetTile + offset),
                            Quaternion.identity);
                    obj.transform.SetParent(walls.transform);
                }
            }

        }
        for (int j = l.position.y; j < l.position.y + l.height; j++)
        {
            // Same pattern for the first and last columns, with walls turned 90 degrees and offset
            // along x.
            for (int i = l.position.x; i < l.position.x + l.width; i += l.width - 1)
            {
                offset = (i != l.position.x ? offsetWall : -offsetWall);

                if (l.IsStartHall(new Point(i, j)) && (j != l.position.y && j != l.position.y + l.height))
                {
                    GameObject obj = Instantiate(doorPref,
                            new Vector3(i * offsetTile + offset,
                            0,
                            j * offsetTile),
                            Quaternion.Euler(0, 90, 0));
                    obj.GetComponentInChildren<ProceduralDoor>().transform.SetParent(l.roomGO.transform);
                    obj.transform.SetParent(walls.transform);
                }
                else
                {
                    GameObject obj = Instantiate(wallPref,
                            new Vector3(i * offsetTile + offset,
                            0,
                            j * offsetTile),
                            Quaternion.Euler(0, 90, 0));
                    obj.transform.SetParent(walls.transform);
                }
            }

        }

        // Hall walls run along both long sides: a vertical hall (Up or Down) gets walls offsetWall
        // either side of its left column for each row, and a horizontal one gets walls offsetWall
        // above and below its top row for each column.
        foreach (Rectangle r in l.halls)
        {
            if (r.TrueRectangle())
            {
                if (r.direction == Direction.Up || r.direction == Direction.Down)
                {
                    for (int i = r.top; i < r.top + r.bottom; i++)
                    {
                        int j = r.left;
                        GameObject obj = Instantiate(wallPref,
                                   new Vector3(j * offsetTile + offsetWall,
                                   0,
                                   i * offsetTile),
                                   Quaternion.Euler(0, 90, 0));
                        obj.transform.SetParent(walls.transform);
                        obj = Instantiate(wallPref,
                                   new Vector3(j * offsetTile - offsetWall,
                                   0,
                                   i * offsetTile),
                                   Quaternion.Euler(0, 90, 0));
                        obj.transform.SetParent(walls.transform);
                    }
                }
                else if (r.direction == Direction.Left || r.direction == Direction.Right)
                {
                    for (int i = r.left; i < r.left + r.right; i++)
                    {
                        int j = r.top;
                        GameObject obj = Instantiate(wallPref,
                                   new Vector3(i * offsetTile,
                                   0,
                                   j * offsetTile + offsetWall),
                                   Quaternion.identity);
                        obj.transform.SetParent(walls.transform);
                        obj = Instantiate(wallPref,
                                   new Vector3(i * offsetTile,
                                   0,
                                   j * offsetTile - offsetWall),
                                   Quaternion.identity);
                        obj.transform.SetParent(walls.transform);
                    }

                }

            }
        }

        CreateSubMesh(walls, true);
    }
    // Грузит конфигурации комнат по условным вероятностям
    private void SettingRooms()
    {
        // Config indexes use one encoding on both paths: 0 is the start config, 1 the end config
        // and k + 2 the roomConfigs entry k. When the containers already carry indexes, rooms are
        // rebuilt from them in leaf order with no random draw.
        if (leafs[0].roomContainer.completly)
        {
            foreach (Leaf leaf in leafs)
            {
                ProceduralRoom room = leaf.roomGO.AddComponent<ProceduralRoom>();
                int index = leaf.roomContainer.indexConfig;
                RoomConfig config;
                if (index == 0)
                {
                    config = startRoomConfig;
                }
                else if (index == 1)
                {
                    config = endRoomConfig;
                }
                else
                {
                    config = roomConfigs[index - 2].config;
                }
                room.SetRoom(leaf, config);
                rooms.Add(room);
            }
            return;
        }
        // Otherwise a random leaf becomes the start, the cell farthest from it in hall steps
        // becomes the end, and every remaining leaf takes a weighted random config.
        Leaf leafStart = GetRandomRoom();
        if (leafStart != null)
        {
            ProceduralRoom startRoom = leafStart.roomGO.AddComponent<ProceduralRoom>();
            leafStart.roomContainer.indexConfig = 0;
            startRoom.SetRoom(leafStart, startRoomConfig);
            rooms.Add(startRoom);
        }

        // Tile position back to grid cell by integer division: tile 45 with offsetLeafs 15 is cell
        // 3.
        gridWay = FindWay(leafStart.position.x / (int)offsetLeafs, leafStart.position.y / (int)offsetLeafs);

        int maxX, maxY;
        // FindFarthestCell returns grid coordinates, which FindLeafOnGrid maps back to a leaf.
        FindFarthestCell(gridWay, out maxX, out maxY);
        Leaf leafEnd = FindLeafOnGrid(maxX, maxY);
        if (leafEnd != null && endRoomConfig != null)
        {
            ProceduralRoom endRoom = leafEnd.roomGO.AddComponent<ProceduralRoom>();
            leafEnd.roomContainer.indexConfig = 1;
            endRoom.SetRoom(leafEnd, endRoomConfig);
            rooms.Add(endRoom);
        }

        foreach (Leaf leaf in leafs)
        {
            // Skips the start and end leaves, which already carry a ProceduralRoom.
            if (leaf.roomGO.GetComponent<ProceduralRoom>() == null)
            {
                ProceduralRoom room = leaf.roomGO.AddComponent<ProceduralRoom>();
                int configIndex = GetRandomIndexConfig();
                // Stored with the +2 shift so the container records which config was chosen for
                // SendRooms.
                leaf.roomContainer.indexConfig = (byte)(configIndex + 2);
                room.SetRoom(leaf, roomConfigs[configIndex].config);
                rooms.Add(room);
            }
        }

    }
    /// <summary>
    /// Picks uniformly among leaves whose room object has no ProceduralRoom yet; returns null when
    /// every leaf has one.
    /// </summary>
    private Leaf GetRandomRoom()
    {

        List<Leaf> arrayLeafs = new List<Leaf>();
        foreach (Leaf leaf in leafs)
        {
            if (leaf.roomGO.GetComponent<ProceduralRoom>() == null)
            {
                arrayLeafs.Add(leaf);
            }
        }
        if (arrayLeafs.Count == 0)
        {
            return null;
        }

        int random = UnityEngine.Random.Range(0, arrayLeafs.Count);
        return arrayLeafs[random];
    }

    /// <summary>
    /// Roulette selection by probability weight. With weights 5, 0 and 3 the sum is 8, and a draw
    /// of 6 passes 5, skips the 0 and stops at 8, returning index 2. A once entry that is drawn has
    /// its probability set to 0 on the shared EnviermentRoom, which excludes it from this and every
    /// later draw.
    /// </summary>
    private int GetRandomIndexConfig()
    {
        int sum = GetSumConfig();

        int currentSum = 0;
        // Draw in 0 to sum - 1; with a sum of 0 it is 0 and no entry can match.
        int random = UnityEngine.Random.Range(0, sum);
        EnviermentRoom selectedRoom = null;
        foreach (EnviermentRoom enviermentRoom in roomConfigs)
        {
            if (enviermentRoom.probability == 0)
            {
                continue;
            }
            currentSum += enviermentRoom.probability;

            if (random < currentSum)
            {
                selectedRoom = enviermentRoom;
                if (enviermentRoom.once)
                {
                    enviermentRoom.probability = 0;
                }
                break;
            }
        }
        if (selectedRoom == null)
        {
            // Every config is used up (once-only ones drawn): the remaining rooms take the first.
            return 0;
        }
        return roomConfigs.IndexOf(selectedRoom);
    }

    /// <summary>
    /// Total weight of all configs; zero-weight entries add nothing either way.
    /// </summary>
    public int GetSumConfig()
    {
        int sum = 0;
        foreach (EnviermentRoom enviermentRoom in roomConfigs)
        {
            if (enviermentRoom.probability == 0)
            {
                continue;
            }
            sum += enviermentRoom.probability;
        }
        return sum;
    }

    /// <summary>
    /// Inverse of the CreateLeafs placement: integer-divides the leaf's tile position by
    /// offsetLeafs and compares the result with the cell; null when no leaf is there.
    /// </summary>
    private Leaf FindLeafOnGrid(int x, int y)
    {
        foreach (Leaf leaf in leafs)
        {
            if (leaf.position.x / (int)offsetLeafs == x)
            {
                if (leaf.position.y / (int)offsetLeafs == y)
                {
                    return leaf;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Random.Range(0, 100) yields 0 to 99 and the test is &lt;=, so probability p succeeds for p +
    /// 1 of the 100 values: 30 gives 31 in 100, 0 gives 1 in 100, and 99 or more always spawns.
    /// </summary>
    private bool ProbabilitySpawn(int probability)
    {
        bool spawn = false;
        int spawnRandom = UnityEngine.Random.Range(0, 100);
        if (spawnRandom <= probability)
        {
            spawn = true;
        }
        return spawn;
    }
    /// <summary>
    /// Breadth-first distances by wavefront: empty cells are -2, unreached live cells -1 and the
    /// start 0. Each pass scans the whole grid for cells at currentDistance and gives their
    /// unreached orthogonal neighbours currentDistance + 1, stopping after a pass that labels
    /// nothing. A start at (0,0) with live (1,0) and (1,1) ends as 0, 1, 2, and live cells cut off
    /// from the start stay -1.
    /// </summary>
    private int[,] FindWay(int xStart, int yStart)
    {
        bool searching = true;
        int[,] distances = new int[maps.grid.x, maps.grid.y];
        int currentDistance = 0;
        for (int i = 0; i < maps.grid.x; i++)
        {
            for (int j = 0; j < maps.grid.y; j++)
            {
                if (this.grid[i, j] == 0)
                {
                    distances[i, j] = -2;
                }
                else
                {
                    distances[i, j] = -1;
                }
            }
        }
        // The start must be a cell inside the grid.
        distances[xStart, yStart] = 0;

        bool addFlag = false;
        while (searching)
        {
            for (int x = 0; x < maps.grid.x; x++)
            {
                for (int y = 0; y < maps.grid.y; y++)
                {
                    if (distances[x, y] == currentDistance)
                    {
                        if ((y - 1 >= 0) && (distances[x, y - 1] == -1))
                        {
                            distances[x, y - 1] = currentDistance + 1;
                            addFlag = true;
                        }
                        if ((x - 1 >= 0) && (distances[x - 1, y] == -1))
                        {
                            distances[x - 1, y] = currentDistance + 1;
                            addFlag = true;
                        }
                        if ((y + 1 < maps.grid.y) && (distances[x, y + 1] == -1))
                        {
                            distances[x, y + 1] = currentDistance + 1;
                            addFlag = true;
                        }
                        if ((x + 1 < maps.grid.x) && (distances[x + 1, y] == -1))
                        {
                            distances[x + 1, y] = currentDistance + 1;
                            addFlag = true;
                        }
                    }
                }
            }
            currentDistance++;
            if (!addFlag)
            {
                searching = false;
            }
            else
            {
                addFlag = false;
            }
        }
        return distances;
    }

    /// <summary>
    /// Returns the cell with the largest distance; the starting value -5 is below -2, so some cell
    /// is always chosen. Ties keep the first cell in x-then-y order, and when only the start is
    /// reachable the start cell itself is returned.
    /// </summary>
    private void FindFarthestCell(int[,] distances, out int x, out int y)
    {
        int maxValue = -5;
        x = 0;
        y = 0;
        for (int i = 0; i < maps.grid.x; i++)
        {
            for (int j = 0; j < maps.grid.y; j++)
            {
                if (distances[i, j] > maxValue)
                {
                    maxValue = distances[i, j];
                    x = i;
                    y = j;
                }
            }
        }
    }


    private void BakeNavMesh()
    {
        // Rebuilds the NavMeshSurface on this object from the geometry now in the scene, so it has
        // to run after walls and ground exist.
        GetComponent<NavMeshSurface>().BuildNavMesh();

    }
    /// <summary>
    /// Serialises every leaf's RoomContainer, including the config indexes written by SettingRooms.
    /// It sends them as a buffered RPC to the other clients, so players who join later also receive
    /// it.
    /// </summary>
    private void SendRooms()
    {
        List<RoomContainer> roomContainers = new List<RoomContainer>();
        foreach (Leaf leaf in leafs)
        {
            roomContainers.Add(leaf.roomContainer);
        }
        RoomContainerList roomContainerList = new RoomContainerList(roomContainers);
        byte[] bytes = Core.ToByteArray(roomContainerList);
        photonView.RPC("GetRooms", PhotonTargets.OthersBuffered, bytes);



    }

    /// <summary>
    /// Receiving side on non-master clients: leaves are rebuilt from the containers instead of
    /// generated, then the same display, config and NavMesh steps run as on the master.
    /// </summary>
    [PunRPC]
    public void GetRooms(byte[] bytes)
    {
        RoomContainerList roomContainerList = Core.FromByteArray<RoomContainerList>(bytes);
        foreach (RoomContainer roomContainer in roomContainerList.roomContainers)
        {

            leafs.Add(new Leaf(roomContainer));
        }
        ShowLeafs();
        ShowGround();
        SettingRooms();
        BakeNavMesh();

    }
    /// <summary>
    /// Stores the current leaf containers under the name rooms through FileController.
    /// </summary>
    private void SaveConteinerRooms()
    {
        List<RoomContainer> roomContainers = new List<RoomContainer>();
        foreach (Leaf leaf in leafs)
        {
            roomContainers.Add(leaf.roomContainer);
        }
        RoomContainerList roomContainerList = new RoomContainerList(roomContainers);
        FileController fileController = new FileController(roomContainerList, "rooms");
        fileController.Save();
    }
    /// <summary>
    /// Appends leaves rebuilt from the saved rooms containers; returns false and leaves leafs
    /// untouched when nothing loads.
    /// </summary>
    private bool LoadConteinerRooms()
    {
        FileController fileController = new FileController("rooms");
        RoomContainerList roomContainerList = fileController.Load();
        if (roomContainerList == null)
        {
            return false;
        }
        foreach (RoomContainer roomContainer in roomContainerList.roomContainers)
        {

            leafs.Add(new Leaf(roomContainer));
        }

        return true;
    }
    /// <summary>
    /// Marks the new object static as well as naming and placing it in world space.
    /// </summary>
    public static GameObject CreateEmptyObject(string name, Vector3 pos)
    {
        // Стандартные настройки пустого объекта
        return new GameObject
        {
            // Позиция объекта
            transform = { position = pos },
            // Имя объекта
            name = name,
            isStatic = true,

        };
    }
    /// <summary>
    /// Parents first, then zeroes localPosition, so the new object sits at the parent's origin.
    /// </summary>
    public static GameObject CreateEmptyObject(string name, Transform perent)
    {
        GameObject go = new GameObject();
        go.transform.SetParent(perent);
        go.transform.localPosition = Vector3.zero;

        go.name = name;
        go.isStatic = true;

        return go;
    }
    /// <summary>
    /// Reuses an existing AdvancedMergeMesh if there is one, otherwise adds it, then calls
    /// StartMergeMesh with destroyAllChildren.
    /// </summary>
    public static void CreateSubMesh(GameObject obj, bool destroyAllChildren)
    {
        if (obj.GetComponent<AdvancedMergeMesh>() == null)
        {
            AdvancedMergeMesh advancedMergeMesh = obj.AddComponent<AdvancedMergeMesh>();
            advancedMergeMesh.StartMergeMesh(destroyAllChildren);
        }
        else
        {
            obj.GetComponent<AdvancedMergeMesh>().StartMergeMesh(destroyAllChildren);
        }
    }

    /// <summary>
    /// Same as CreateSubMesh with destroyAllChildren true, but passes false as the second
    /// StartMergeMesh argument.
    /// </summary>
    public static void CreateSubMeshWithoutCollider(GameObject obj)
    {
        if (obj.GetComponent<AdvancedMergeMesh>() == null)
        {
            AdvancedMergeMesh advancedMergeMesh = obj.AddComponent<AdvancedMergeMesh>();
            advancedMergeMesh.StartMergeMesh(true, false);
        }
        else
        {
            obj.GetComponent<AdvancedMergeMesh>().StartMergeMesh(true, false);
        }
    }
}

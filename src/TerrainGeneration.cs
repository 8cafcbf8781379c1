/*
 * Builds a random arena: a Perlin-noise heightmap mesh with a smooth central hill, four border
 * walls, flattened building regions, crates, and lists of player and weapon spawn points. Start
 * reads map size and tuning from ConstantVariables and allocates the node grid, so it must run
 * before Generate. Generate runs the steps in a fixed order that share the vertices array, the
 * isBuilding and walls grids, and the static nodeList, whose available flags later steps keep
 * narrowing. DestroyLevel removes the objects and mesh so another map can be built.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TerrainGeneration : MonoBehaviour
{
    public GameObject doorLight;
    public GameObject crate;

    /// <summary>
    /// Static, so shared by every instance; Generate fills the spawn lists and the stack getters
    /// read them.
    /// </summary>
    public static List<Vector3> spawnList;
    public static List<Vector3> weaponSpawnList;
    /// <summary>
    /// One node per grid cell, indexed [x, z] by the cell's lower-left vertex, so one smaller than
    /// the vertex grid on each axis.
    /// </summary>
    public static Node[,] nodeList;
    /// <summary>
    /// Per-vertex flags indexed [z, x], unlike walls (per-vertex, [x, z]) and playableArea
    /// (per-cell, [x, y]).
    /// </summary>
    private bool[,] isBuilding;
    private bool[,] walls;
    private bool[,] playableArea;
    public List<Building> buildings = new List<Building>();

    public Material borderMaterial;
    public Material[] buildingMaterials;

    public float noiseSpread = 3;
    public float heightScale = 1.2f;

    private Vector3[] vertices;
    private Vector2[] uv;

    private int octaves = 4;
    private int seedMax = 1000000;
    private int buildingSeedMin = 2000000;
    private int buildingSeedMax = 3000000;
    private float buildingThresh = 0.35f;

    private float doorHeight = 4;
    private float wallHeight = 16;
    private float texScale = 8;

    private float crateChance = 0.06f;

    private float hillHeight = 15;
    private int hillRadius = 15;
    private int hillX;
    private int hillY;

    private int doorSmoothDistance = 6;

    public static int width = 100;
    public static int height = 100;
    public static float resolutionScale = 2;

    public static float buildingHeight = 7;
    public static float roofHeight = 1;
    

    // Use this for initialization
    void Start()
    {
        ConstantVariables variables = GameObject.FindGameObjectWithTag("Variables").GetComponent<ConstantVariables>();

        height = (int)variables.TerrianGenHeight;
        width = (int)variables.TerrianGenWidth;
        heightScale = variables.TerrianGenHeightScale;
        buildingThresh = variables.buildingThresh;

        nodeList = new Node[width - 1, height - 1];
        hillX = width / 2;
        hillY = height / 2;
    }

    /// <summary>
    /// Pushes in list order, so Pop returns the last-added point first; spawnList is only filled by
    /// Generate.
    /// </summary>
    public Stack<Vector3> getSpawnStack()
    {
        Stack<Vector3> ret = new Stack<Vector3>();

        foreach (Vector3 v in spawnList)
        {
            ret.Push(v);
        }

        return ret;
    }

    public Stack<Vector3> getWeaponSpawnStack()
    {
        Stack<Vector3> ret = new Stack<Vector3>();

        foreach (Vector3 v in weaponSpawnList)
        {
            ret.Push(v);
        }

        return ret;
    }

    public void Generate()
    {
        // Publishes this generator through Building's static field before FindBuildings creates
        // any Building.
        Building.groundData = this;
        Mesh mesh = new Mesh();

        // Must come first: it allocates walls, which CreateHeightmapMesh writes into.
        CreateBorder();
        vertices = new Vector3[width * height];
        uv = new Vector2[width * height];

        // Two triangles of three indices per grid cell.
        int[] triangles = new int[(width - 1) * (height - 1) * 6];

        CreateHeightmapMesh(vertices, uv);
        SetupTriangles(triangles);
        MakeBigHill();
        FindBuildings(vertices);

        // Crates mark their cells unavailable before the flood fill, and spawn points are drawn
        // only after both steps.
        AddCrates();
        FindPlayableArea();
        SetSpawnPoints();
        SetWeaponSpawnPoints();

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        
        MeshFilter meshf = GetComponent<MeshFilter>();
        meshf.mesh = mesh;
        mesh.RecalculateNormals();
        
        GetComponent<MeshCollider>().sharedMesh = mesh;
    }

    public void DestroyLevel ()
    {
        // Border cubes and crates are both tagged Wall, so this removes both.
        GameObject[] walls = GameObject.FindGameObjectsWithTag("Wall");

        foreach (GameObject w in walls)
        {
            Destroy(w);
        }

        foreach (Building b in buildings)
        {
            Destroy(b.building);
        }
        buildings.Clear();

        GetComponent<MeshFilter>().mesh = null;
        GetComponent<MeshCollider>().sharedMesh = null;
        
    }

    void CreateBorder()
    {
        walls = new bool[width, height];
        GameObject rightBorder = GameObject.CreatePrimitive(PrimitiveType.Cube);
        rightBorder.GetComponent<MeshRenderer>().material = borderMaterial;
        rightBorder.tag = "Wall";

        // The 0.5 offset puts the one-unit-thick wall just past the last vertex at
        // resolutionScale*(width-1). The cube's bottom sits at y = 0: wallHeight 16 and
        // heightScale 1.2 give centre 10.4 and height 20.8.
        rightBorder.transform.position = new Vector3(resolutionScale * (width - 1) + 0.5f, wallHeight / 2 + heightScale * 2, resolutionScale * (height - 1) / 2);
        // Equals (height-1)*resolutionScale + 2, the left wall's length: 2 units longer than the
        // grid, so the side walls cover the corners.
        rightBorder.transform.localScale = new Vector3(1, wallHeight + heightScale * 4, height * resolutionScale + 1 - (resolutionScale - 1));
        // Size is in local units: as thick and long as the cube but ten times its height, on the
        // same centre.
        rightBorder.GetComponent<BoxCollider>().size = new Vector3(1, 10, 1);

        GameObject leftBorder = GameObject.CreatePrimitive(PrimitiveType.Cube);
        leftBorder.GetComponent<MeshRenderer>().material = borderMaterial;
        leftBorder.tag = "Wall";

        leftBorder.transform.position = new Vector3(-0.5f, wallHeight / 2 + heightScale * 2, resolutionScale * (height - 1) / 2);
        leftBorder.transform.localScale = new Vector3(1, wallHeight + heightScale * 4, (height - 1) * resolutionScale + 2);
        leftBorder.GetComponent<BoxCollider>().size = new Vector3(1, 10, 1);

        GameObject topBorder = GameObject.CreatePrimitive(PrimitiveType.Cube);
        topBorder.GetComponent<MeshRenderer>().material = borderMaterial;
        topBorder.tag = "Wall";

        topBorder.transform.position = new Vector3((width - 1) * resolutionScale / 2, wallHeight / 2 + heightScale * 2, (height - 1) * resolutionScale + 0.5f);
        topBorder.transform.localScale = new Vector3((width - 1) * resolutionScale, wallHeight + heightScale * 4, 1);
        topBorder.GetComponent<BoxCollider>().size = new Vector3(1, 10, 1);

        GameObject bottomBorder = GameObject.CreatePrimitive(PrimitiveType.Cube);
        bottomBorder.GetComponent<MeshRenderer>().material = borderMaterial;
        bottomBorder.tag = "Wall";

        bottomBorder.transform.position = new Vector3((width - 1) * resolutionScale / 2, wallHeight / 2 + heightScale * 2, -0.5f);
        bottomBorder.transform.localScale = new Vector3((width - 1) * resolutionScale, wallHeight + heightScale * 4, 1);
        bottomBorder.GetComponent<BoxCollider>().size = new Vector3(1, 10, 1);
    }

    void CreateHeightmapMesh(Vector3[] vertices, Vector2[] uv)
    {
        isBuilding = new bool[height, width];

        // Integer Random.Range excludes its maximum; buildingSeed is drawn from a separate range,
        // keeping the building noise apart from the terrain noise.
        int seed = Random.Range(0, seedMax);
        int buildingSeed = Random.Range(buildingSeedMin, buildingSeedMax);

        Debug.Log("Building Seed: " + buildingSeed);

        // Iterate through the rows and columns of points in the map
        for (int z = 0; z < height; z++)
        {
            for (int x = 0; x < width; x++)
            {
                if (x < width - 1 && z < height - 1) nodeList[x, z] = new Node(x, z);
                // Vertices are stored row by row along z: on a 100-wide grid, (3, 2) is index 203.
                int index = x + z * width;
                vertices[index].z = z * resolutionScale;
                vertices[index].x = x * resolutionScale;

                // Iterate over the levels of perlin noise with exponential scaling
                for (int o = 0; o < octaves; o++)
                {
                    // Octaves give scale 1, 2, 4, 8: each coarser layer uses a lower frequency and
                    // counts more, so with noise near 0..1 heights span about 0 to 15 *
                    // heightScale.
                    int scale = 1 << o;
                    float perlinSample = Mathf.PerlinNoise(x / noiseSpread / scale + seed, z / noiseSpread / scale + seed) * scale;

                    vertices[index].y += perlinSample * heightScale;
            
                   
                    // Check if building
                    if (o == octaves - 1 && x != 0 && z != 0)
                    {
                        // find near center of hill
                        int centerX = z < hillY ? hillX - hillRadius + 1 : hillX + hillRadius - 1;
                        // Only on the last octave, and never for row or column 0, so the left and
                        // lower reads below stay in bounds. These pick a three-wide clear lane per
                        // side of the hill: on 100 by 100 with radius 15, z < 50 clears columns 35
                        // to 37, else 63 to 65; x > 50 clears rows 35 to 37, else 63 to 65.
                        int centerZ = x > hillX ? hillY - hillRadius + 1 : hillY + hillRadius - 1;

                        // Building only if off the last row and column, under buildingThresh,
                        // outside the hill square of half-width hillRadius, and outside both
                        // lanes. With row and column 0, this leaves a ring of non-building
                        // vertices round the map.
                        isBuilding[z, x] = x != width - 1 && z != height - 1 && Mathf.PerlinNoise(x / noiseSpread / scale + buildingSeed, z / noiseSpread / scale + buildingSeed) < buildingThresh
                                           && (Mathf.Abs(x - hillX) > hillRadius || Mathf.Abs(z - hillY) > hillRadius)
                                           && !(x >= centerX - 1 && x <= centerX + 1) && !(z >= centerZ - 1 && z <= centerZ + 1);


                        // A vertex whose flag differs from its left, lower or lower-left neighbour
                        // is a wall vertex; the cell whose upper-right corner it is becomes
                        // unwalkable.
                        if (isBuilding[z, x-1] != isBuilding[z, x] || isBuilding[z-1, x] != isBuilding[z, x] || isBuilding[z-1, x-1] != isBuilding[z, x])
                        {
                            walls[x, z] = true;
                            nodeList[x-1, z-1].available = false;
                        }

                    }
                }

                uv[index] = new Vector2(x / texScale, z / texScale);
            }
        }
    }

    void SetupTriangles(int[] triangles)
    {
        for (int i = 0; i < triangles.Length; i += 6)
        {
            // Turns cell c = i / 6 into its lower-left vertex: the integer result is c + c /
            // (width - 1), skipping each row's last vertex. With width 100, cell 99 gives 59400 /
            // 594 = 100, the first vertex of row 1.
            int trigVert = i * width / (6 * (width - 1));
            triangles[i] = trigVert;
            triangles[i + 1] = trigVert + width;
            triangles[i + 2] = trigVert + 1;

            triangles[i + 3] = trigVert + 1;
            triangles[i + 4] = trigVert + width;
            triangles[i + 5] = trigVert + width + 1;
        }
    }

    void FindBuildings(Vector3[] vertices)
    {
        Stack<Point2dInt> buildingZone = new Stack<Point2dInt>(); // Positions to search
        Stack<Point2dInt> positionZone = new Stack<Point2dInt>();  // Used to update heights

        // The copy marks unvisited vertices, leaving isBuilding intact for neighbour tests and for
        // each Building.
        bool[,] checkedBuildings = (bool[,])isBuilding.Clone();

        for (int j = 0; j < height; j++)
        {
            for (int i = 0; i < width; i++)
            {
                double heightSum = 0;

                if (checkedBuildings[j, i])
                {
                    float lowestHeight = vertices[i + j * width].y;
                    float highestHeight = lowestHeight;

                    int xMin = i;
                    int zMin = j;
                    int xMax = i;
                    int zMax = j;

                    // The region's first vertex in scan order, lowest row then leftmost, seeds a
                    // stack-based flood fill.
                    buildingZone.Push(new Point2dInt(i, j));
                    while (buildingZone.Count > 0)
                    {
                        Point2dInt pos = buildingZone.Pop();
                        checkedBuildings[pos.y, pos.x] = false;

                        float vertHeight = vertices[pos.x + pos.y * width].y;
                        heightSum += vertHeight;
                        if (lowestHeight > vertHeight)
                        {
                            lowestHeight = vertHeight;
                        }
                        else if (highestHeight < vertHeight)
                        {
                            highestHeight = vertHeight;
                        }

                        if (pos.x < xMin) xMin = pos.x;
                        else if (pos.x > xMax) xMax = pos.x;

                        if (pos.y < zMin) zMin = pos.y;
                        else if (pos.y > zMax) zMax = pos.y;

                        // Find buildings
                        if (isBuilding[pos.y, pos.x - 1] || isBuilding[pos.y, pos.x + 1])
                        {
                            // A vertex spreads the fill and is kept for flattening only with a
                            // building neighbour both across and along, so one-wide strips stop
                            // it; the reads stay in bounds because no building vertex lies on the
                            // outer ring.
                            if (isBuilding[pos.y - 1, pos.x] || isBuilding[pos.y + 1, pos.x])
                            {
                                positionZone.Push(pos);

                                if (checkedBuildings[pos.y, pos.x - 1]) buildingZone.Push(new Point2dInt(pos.x - 1, pos.y));
                                if (checkedBuildings[pos.y, pos.x + 1]) buildingZone.Push(new Point2dInt(pos.x + 1, pos.y));
                                if (checkedBuildings[pos.y - 1, pos.x]) buildingZone.Push(new Point2dInt(pos.x, pos.y - 1));
                                if (checkedBuildings[pos.y + 1, pos.x]) buildingZone.Push(new Point2dInt(pos.x, pos.y + 1));
                            }
                        }
                    }


                    // Filter out small builds
                    if (xMax != xMin && zMax != zMin)
                    {
                        // Only a region wider than one row and one column gets here; every kept
                        // vertex is set to this one floor height.
                        float averageHeight = (float)(heightSum / positionZone.Count);

                        while (positionZone.Count != 0)
                        {
                            Point2dInt pos = positionZone.Pop();
                            vertices[pos.x + pos.y * width].y = averageHeight;
                        }

                        // Create the building with a random material and reset the bool array
                        Building b = new Building(averageHeight, buildingMaterials[Random.Range(0, buildingMaterials.Length)], resolutionScale, (bool[,])isBuilding.Clone(), walls);
                        b.FindWalls(i, j, new Point2dInt(0, -1), true);
                        b.AddBonusDoors(isBuilding);
                        b.FinalizeMesh();
                        buildings.Add(b);
                    }
                }

            }
        }
    }

    public void SmoothDoorway(Point2dInt position, Point2dInt direction, float floorHeight)
    {
        // direction turned a quarter turn, so the loops walk a square aligned with the doorway.
        Point2dInt perp = new Point2dInt(-direction.y, direction.x);

        for (int i = -doorSmoothDistance; i < doorSmoothDistance; i++)
        {
            for (int j = -doorSmoothDistance; j < doorSmoothDistance; j++)
            {
                // Cells outside the map are skipped by the bounds test below.
                int x = position.x + direction.x * i - perp.x * j;
                int z = position.y + direction.y * i - perp.y * j;

                // Cells beyond the map edge are skipped.
                if (x >= width || x < 0 || z >= height || z < 0) continue;

                int index = x + z * width;
                // ~i is -i - 1, so i = -1 and i = 0 both give 0 and the 12 by 12 square holds
                // rings 0 to 5, symmetric about the position.
                int distance = Mathf.Max(i < 0 ? ~i : i, j < 0 ? ~j : j);
                // This is Ease(distance / (doorSmoothDistance - 1)): ring 0 is set to floorHeight,
                // ring 5 is unchanged, and ring 2 gives Ease(0.4) ≈ 0.32, keeping about a third of
                // its offset from the floor.
                float fade = Ease(1 - (float)(doorSmoothDistance - 1 - distance) / (doorSmoothDistance - 1));
                float lerp = vertices[index].y - floorHeight;
                vertices[index].y = floorHeight + lerp * fade;
            }
        }
    }

    void MakeBigHill()
    {
        int limitingWidth = Mathf.Min(width, height);

        // When the hill would not fit, both are clamped; the height becomes limitingWidth / 2, so
        // a 20 by 20 map gives height 10 and radius 10.
        if (hillRadius > limitingWidth / 2)
        {
            hillHeight *= (float)limitingWidth / (2 * hillHeight);
            hillRadius = limitingWidth / 2;
        }

        for (int z = -hillRadius; z < hillRadius; z++)
        {
            for (int x = -hillRadius; x < hillRadius; x++)
            {
                // Only vertices inside the circle rise, by Ease(1 - radius) * hillHeight: the full
                // height at the centre, fading smoothly to zero at the rim.
                float radius = Mathf.Sqrt(x * x + z * z) / hillRadius; // normalize with 0 and 1

                if (radius < 1) vertices[hillX + x + (hillY + z) * width].y += Ease(1 - radius) * hillHeight;
            }
        }
    }

    void SetSpawnPoints()
    {
        // Up to width * height random tries for (width + height) / 2 points, 100 on a 100 by 100
        // map; the list can end short, and a cell can be picked twice.
        int spawnSize = (width + height) / 2; // For each player
        spawnList = new List<Vector3>();

        // Set spawn points randomly
        for (int i = width * height; spawnList.Count < spawnSize && i > 0; i--)
        {
            int x = Random.Range(0, width - 1);
            int z = Random.Range(0, height - 1);
            
            if (nodeList[x, z].available)
            {
                // Mean of the cell's four corner heights; the point sits one unit above it at the
                // cell centre.
                float height = (
                                vertices[x + z * width].y +
                                vertices[x + 1 + z * width].y +
                                vertices[x + (z + 1) * width].y +
                                vertices[x + 1 + (z + 1) * width].y
                                ) / 4;
                        
                spawnList.Add(new Vector3((x + 0.5f) * resolutionScale, height + 1, (z + 0.5f) * resolutionScale));

            }
        }
    }

    /// <summary>
    /// Same random choice as SetSpawnPoints, filling a separate list for weapons.
    /// </summary>
    void SetWeaponSpawnPoints() {
        int spawnSize = (width + height) / 2; // For each player
        weaponSpawnList = new List<Vector3>();

        // Set spawn points randomly
        for (int i = width * height; weaponSpawnList.Count < spawnSize && i > 0; i--)
        {
            int x = Random.Range(0, width - 1);
            int z = Random.Range(0, height - 1);
            
            if (nodeList[x, z].available)
            {
                float height = (
                                vertices[x + z * width].y +
                                vertices[x + 1 + z * width].y +
                                vertices[x + (z + 1) * width].y +
                                vertices[x + 1 + (z + 1) * width].y
                                ) / 4;
                        
                weaponSpawnList.Add(new Vector3((x + 0.5f) * resolutionScale, height + 1, (z + 0.5f) * resolutionScale));

            }
        }
    }

    void AddCrates()
    {
        // Bounds stop early so the x + 2 and z + 2 reads below stay in the arrays.
        for (int x = 2; x < width - 3; x++)
        {
            for (int z = 2; z < height - 3; z++)
            {
                // Needs four building corners, an available cell, no wall flag at four vertices
                // around the cell, and a 6% roll.
                if (isBuilding[z, x] && isBuilding[z + 1, x] && isBuilding[z, x + 1] && isBuilding[z + 1, x + 1] && nodeList[x, z].available // Checks 2x2 for buildingness
                    && !walls[x + 2, z + 1] && !walls[x, z + 1] && !walls[x + 1, z + 2] && !walls[x + 1, z] // Check if at room entrance
                    && Random.value < crateChance) // At 6% chance spawn crate
                {
                    nodeList[x, z].available = false;

                    GameObject c = Instantiate(crate);
                    c.tag = "Wall";
                    float yRotation = Random.Range(-45f, 45f);
                    c.transform.Rotate(new Vector3(0, yRotation, 0));

                    // Size shrinks linearly with the turn: with resolutionScale 2 and a roll of 1,
                    // 0 degrees gives 2 and 45 degrees about 1.17.
                    float scale = (1 - Mathf.Abs(yRotation) / 108.64f) * resolutionScale * Random.Range(0.8f, 1f);

                    c.transform.localScale = new Vector3(scale, scale, scale);
                    c.transform.position = new Vector3((x + 0.5f) * resolutionScale, vertices[x + z * width].y + 0.5f * scale, (z + 0.5f) * resolutionScale);
                }
            }
        }
    }

    void FindPlayableArea()
    {
        // Node 2d array to check usability.
        playableArea = new bool[width - 1, height - 1];
        Stack<Point2dInt> locList = new Stack<Point2dInt>();    // Stack for node locations.
        // Starts at the hill centre cell, which is marked playable even if its node is
        // unavailable.
        locList.Push(new Point2dInt(hillX, hillY));

        while (locList.Count > 0) // Flood fill until stack is empty
        {
            Point2dInt location = locList.Pop();
            playableArea[location.x, location.y] = true;
            if (location.x != 0 && !playableArea[location.x - 1, location.y] && nodeList[location.x - 1, location.y].available)
            {
                locList.Push(new Point2dInt(location.x - 1, location.y));
            }
            if (location.x != width - 2 && !playableArea[location.x + 1, location.y] && nodeList[location.x + 1, location.y].available)
            {
                locList.Push(new Point2dInt(location.x + 1, location.y));
            }
            if (location.y != 0 && !playableArea[location.x, location.y - 1] && nodeList[location.x, location.y - 1].available)
            {
                locList.Push(new Point2dInt(location.x, location.y - 1));
            }
            if (location.y != height - 2 && !playableArea[location.x, location.y + 1] && nodeList[location.x, location.y + 1].available)
            {
                locList.Push(new Point2dInt(location.x, location.y + 1));
            }
        }

        // Cells not reached from the hill become unavailable, so spawns land only in the region
        // connected to it.
        for (int x = 0; x < width - 1; x++)
        {
            for (int y = 0; y < height - 1; y++)
            {
                if (!playableArea[x, y])
                {
                    nodeList[x, y].available = false;
                }
            }
        }
    }

    /// <summary>
    /// Smootherstep, 6t^5 - 15t^4 + 10t^3: maps 0 to 0, 0.5 to 0.5 and 1 to 1, flat at both ends.
    /// </summary>
    float Ease(float t)
    {
        return t * t * t * (t * (t * 6 - 15) + 10);
    }

    void Update()
    {

    }
}

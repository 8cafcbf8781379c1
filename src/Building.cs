/*
 * Builds one building on a grid: it traces wall outlines, carves rooms, picks doorways and turns
 * everything into a single Unity mesh. FindWalls walks along a chain of wall cells, recording a
 * corner at each turn and a door candidate at each straight step, then stores the result as a
 * Room. Each door candidate that opens onto still-isolated space calls SetupNextRoom, which grows
 * a new room with a bounded flood fill that writes its own boundary walls, and then recursively
 * traces that room. The walls and isIsolated grids passed to the constructor, the shared
 * TerrainGeneration node list and the static Door id counter are all updated along the way. The
 * expected order is FindWalls, then AddBonusDoors to fill each room's finalDoors, then
 * FinalizeMesh, which extrudes walls with door openings, ear-clips ceilings and assigns the
 * combined mesh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Building {
    /// <summary>
    /// One outline corner. isAlongXAxis and cornerFlip describe the segment leaving this corner:
    /// BuildRoomMesh reads p.x (or p.y) as the distance along that wall, and cornerFlip goes to
    /// PointInTriangle when that wall is ear-clipped.
    /// </summary>
    public class Wall {
        public Point2dInt p;
        public bool isAlongXAxis;
        public bool cornerFlip;
        public Wall(Point2dInt p, bool isAlongXAxis, bool cornerFlip) {
            this.p = p;
            this.isAlongXAxis = isAlongXAxis;
            this.cornerFlip = cornerFlip;
        }
    }

    /// <summary>
    /// Point paired with an int that is the BFS depth in FindRoom and the global vertex index in
    /// EarClipPolygon.
    /// </summary>
    private class IndexedPoint {
        public Point2dInt p;
        public int i;

        public IndexedPoint(Point2dInt p, int i) {
            this.p = p;
            this.i = i;
        }
    }

    /// <summary>
    /// Incremented by every constructor, so ids are unique across all Building instances.
    /// </summary>
    private static int totalBuildings;

    private bool addLights = false;
    public int id;
    public float floorHeight;
    public List<Point2dInt> wallList;
    public List<Point2dInt> interiorList;
    public List<Room> rooms;
    public GameObject building;
    public Material mat;
    private float scale;
    /// <summary>
    /// isIsolated is indexed [y, x] in cell coordinates, while walls is indexed [x, y] with a
    /// one-cell offset, so cell (x, y) is walls[x + 1, y + 1]. Both arrays belong to the caller,
    /// and FindRoom writes to both.
    /// </summary>
    private bool[,] isIsolated, walls;
    public static float roofHeight = 1f;
    public static float buildingHeight = 7f;
    public static float roomHeight = 6f;
    private int doorDispersion = 30;
    private float doorHeight = 4f;
    private int roomSize = 5;
    public float texScale = 5f;
    private int totalRooms = 0;

    public static TerrainGeneration groundData;

    /// <summary>
    /// These lists accumulate every room's geometry, so each room offsets its indices by
    /// vertices.Count at the moment it is built.
    /// </summary>
    private List<Vector3> vertices = new List<Vector3>();
    private List<Vector2> uv = new List<Vector2>();
    private List<int> triangles = new List<int>();

    /// <summary>
    /// A Cube primitive already carries a MeshFilter and MeshRenderer. Its mesh is replaced, and
    /// the MeshCollider is given a mesh, only in FinalizeMesh.
    /// </summary>
    public Building(float floorHeight, Material mat, float scale, bool[,] isIsolated, bool[,] walls) {
        id = totalBuildings++;
        this.floorHeight = floorHeight;
        this.mat = mat;
        wallList = null;
        this.isIsolated = isIsolated;
        this.walls = walls;
        this.scale = scale;
        interiorList = new List<Point2dInt>();
        rooms = new List<Room>();
        building = GameObject.CreatePrimitive(PrimitiveType.Cube);
        building.AddComponent<MeshCollider>();
        building.name = "Building " + id;
        building.GetComponent<MeshRenderer>().material = mat;
    }

    /// <summary>
    /// At each wall cell it tries the side cell (-dir.y, dir.x) first, then straight ahead, then
    /// the other side (dir.y, -dir.x), and it stops when it returns to the start or no wall
    /// continues. The room is stored before any recursion, so rooms ends up in discovery order and
    /// rooms[0] comes from the outermost call.
    /// </summary>
    public void FindWalls(int xStart, int yStart, Point2dInt dir, bool isExterior) {
        int x = xStart, y = yStart;
        List<Wall> room = new List<Wall>();
        List<Point2dInt> concaveCorners = new List<Point2dInt>();
        List<Door> doorList = new List<Door>();
        int steps = 0;
        do {
            // dir is reused as scratch space for the corner position. Before the interior shift,
            // heading (1,0) gives corner (x, y-1), (0,1) gives (x, y), (-1,0) gives (x-1, y) and
            // (0,-1) gives (x-1, y-1).
            if (walls[x - dir.y, y + dir.x]) {
                Point2dInt newDir = new Point2dInt(-dir.y, dir.x);
                if (dir.x > dir.y) {
                    dir.y -= dir.x--;
                } else {
                    dir.y = 0;
                }
                dir.x += x;
                dir.y += y;
                if (!isExterior) {
                    // Interior outlines are shifted by (newDir.x - newDir.y, newDir.y + newDir.x);
                    // for example, newDir (1,0) moves the corner by (1,1).
                    dir = new Point2dInt(dir.x + newDir.x - newDir.y, dir.y + newDir.y + newDir.x);
                }
                // Both flags describe the segment the walk leaves along, newDir.
                room.Add(new Wall(dir, newDir.x != 0, newDir.x == 1 || newDir.y == 1));


                dir = newDir; //INVERTED BECAUSE THE NEXT WALL SEGMENT IS A RIGHT-TURN

                y += dir.y;
                x += dir.x;
            } else if (walls[x + dir.x, y + dir.y]) {
                // Net effect of these three lines is doorPos = (x-1, y-1), the current wall cell
                // in isIsolated coordinates; for example, x=5, y=5 gives (4,4).
                Point2dInt doorPos = new Point2dInt(x - 1 + dir.x, y - 1 + dir.y);
                doorPos.x -= dir.x;
                doorPos.y -= dir.y;
                // A door candidate is kept only when the cell on the far side of the wall is in
                // bounds, at least one cell from the grid edge, and not a wall. steps == 0
                // marks the door on the first step as already used; that is the door this room was
                // entered through.
                if (doorPos.x + dir.y > 0 && doorPos.x + dir.y < TerrainGeneration.width - 2 && doorPos.y - dir.x > 0 && doorPos.y - dir.x < TerrainGeneration.height - 2 && !walls[doorPos.x + dir.y + 1, doorPos.y - dir.x + 1]) {
                    // Resulting wall position by heading: (1,0) gives (x-1, y), (0,1) gives (x-1,
                    // y-1), (-1,0) gives (x, y-1) and (0,-1) gives (x, y).
                    Point2dInt wallLoc = new Point2dInt(x, y);
                    if (dir.x > dir.y) {
                        wallLoc.x += dir.y;
                        wallLoc.y -= dir.x;
                    }
                    if (dir.x == -1 || dir.y == -1) {
                        wallLoc.x += dir.x;
                        wallLoc.y += dir.y;
                    }
                    wallLoc.x += -dir.y - dir.x;
                    wallLoc.y += dir.x - dir.y;
                    // room.Count - 1 is the segment currently being walked. It is -1 for doors met
                    // before the first turn, and those are reassigned after the loop.
                    doorList.Add(new Door(doorPos, wallLoc, isExterior ? new Point2dInt(dir.y, -dir.x) : new Point2dInt(-dir.y, dir.x), room.Count - 1, steps == 0));
                }
                y += dir.y;
                x += dir.x;
            } else if (walls[x + dir.y, y - dir.x]) { //(1,0) CCW from (0,1)
                Point2dInt newDir = new Point2dInt(dir.y, -dir.x);
                // Corner by heading, before the interior shift: (1,0) gives (x-1, y-1), (0,1)
                // gives (x, y-1), (-1,0) gives (x, y) and (0,-1) gives (x-1, y).
                dir.x = dir.x > dir.y ? -1 : 0;
                dir.y = dir.x - dir.y + y;
                dir.x += x;
                if (!isExterior) {
                    // The shift here is (-newDir.x - newDir.y, -newDir.y + newDir.x), mirroring
                    // the other turn.
                    dir = new Point2dInt(dir.x - newDir.x - newDir.y, dir.y - newDir.y + newDir.x);
                }
                room.Add(new Wall(dir, newDir.x != 0, newDir.x == 1 || newDir.y == 1));
                // The same position is stored as a Wall corner and as a concave corner, so
                // EarClipPolygon treats it as a reflex vertex of the ceiling outline.
                concaveCorners.Add(dir);
                dir = newDir;
                y += dir.y;
                x += dir.x;
            } else {
                break;
            }

            // An abandoned walk returns before the room is added and before any door recursion.
            if (steps++ > 100000) {
                Debug.Log("bad");
                return;
            }
        } while (x != xStart || y != yStart);

        // Doors with i == -1 lie on the segment that wraps back to the start, so they get the last
        // corner index. Because i only grows during the walk, they sit at the front of the list.
        // Copying gives them fresh, larger globalDoorIds, so after sorting by id they come after
        // the room's other doors, in the ascending corner order BuildRoomMesh walks.
        for (int i = 0; i < doorList.Count && doorList[i].i == -1; i++) {
            Door door = doorList[i];
            door.i = room.Count - 1;
            doorList[i] = new Door(door);
        }

        // Randomizes which door claims neighbouring isolated space first. The Room keeps this
        // shuffled list.
        Shuffle(doorList);

        rooms.Add(new Room(doorList, room, concaveCorners, isExterior, totalRooms++));

        foreach (Door d in doorList) {
            Door door = new Door(d);
            // pos - dir is the cell just past the doorway. FindRoom starts its fill from the same
            // cell.
            Point2dInt doorTravelPos = door.pos - door.dir;
            if (isExterior) {
                door.wallPos.x -= door.dir.y;
                door.wallPos.y += door.dir.x;
            }
            // FindRoom clears isIsolated across the region it fills, so a later door opening onto
            // the same region fails this test. The stored door d is flagged as used, while the
            // copy drives the recursion.
            if (!walls[doorTravelPos.x + 1, doorTravelPos.y + 1] && isIsolated[doorTravelPos.y, doorTravelPos.x]) { //If door leads to space isolated from the rest of the exterior flood-fill
                d.isUsed = true;
                SetupNextRoom(door);
            }
        }
    }

    /// <summary>
    /// FindRoom must write the new boundary walls before FindWalls traces them. The walk starts at
    /// the door cell in walls coordinates and heads along the wall, and every room reached nests a
    /// further call.
    /// </summary>
    private void SetupNextRoom(Door start) {
        FindRoom(start);
        FindWalls(start.pos.x + 1, start.pos.y + 1, new Point2dInt(-start.dir.y, start.dir.x), false);
    }
    /// <summary>
    /// Breadth-first fill over 8-neighbours. The integer Random.Range excludes its upper bound, so
    /// sizeLimit is 4, 5 or 6. With sizeLimit 4, cells reached in up to 3 steps stay floor, and
    /// cells reached at step 4 become walls and unavailable nodes and are not expanded. Clearing
    /// isIsolated when a cell is enqueued keeps each cell in the queue at most once.
    /// </summary>
    private void FindRoom(Door start) {
        int sizeLimit = Random.Range(roomSize - 1, roomSize + 2);
        Queue<IndexedPoint> q = new Queue<IndexedPoint>();
        Point2dInt target = start.pos - start.dir;
        isIsolated[target.y, target.x] = false;
        q.Enqueue(new IndexedPoint(target, 0));
        while (q.Count > 0) {
            IndexedPoint cur = q.Dequeue();
            if (cur.i < sizeLimit) {
                for (int i = -1; i <= 1; i++) {
                    for (int j = -1; j <= 1; j++) {
                        if ((i != 0 || j != 0) && isIsolated[cur.p.y + j, cur.p.x + i] && !walls[cur.p.x + i + 1, cur.p.y + j + 1]) {
                            isIsolated[cur.p.y + j, cur.p.x + i] = false;
                            q.Enqueue(new IndexedPoint(new Point2dInt(cur.p.x + i, cur.p.y + j), cur.i + 1));
                        }
                    }
                }
            } else {
                walls[cur.p.x + 1, cur.p.y + 1] = true;
                TerrainGeneration.nodeList[cur.p.x, cur.p.y].available = false;
            }
        }
    }



    private List<Door> ChooseDoors(List<Door> doorList) {
        List<Door> ret = new List<Door>();

        // Ceiling division: 31 doors with dispersion 30 gives (31 + 29) / 30 = 2 picks.
        for (int doorNum = (doorList.Count + doorDispersion - 1) / doorDispersion; doorNum > 0; doorNum--) {
            int selected = Random.Range(0, doorList.Count - 1);
            ret.Add(doorList[selected]);
            if (doorList.Count < 3) {
                break;
            }
            if (selected == 0) {
                doorList.RemoveAt(doorList.Count - 1);
                doorList.RemoveAt(1);
                doorList.RemoveAt(0);
            } else {
                doorList.RemoveAt(selected);
                doorList.RemoveAt(selected - 1);
                doorList.RemoveAt((selected - 1) % doorList.Count);
            }
        }
        ret.Sort((Door a, Door b) => { return a.globalDoorId - b.globalDoorId; });
        return ret;
    }

    /// <summary>
    /// For each wall it adds top and bottom at the start corner, four vertices per door on that
    /// wall, then bottom and top at the next corner, which is 4 + 4 per door. Then come one ceiling
    /// vertex per corner and twelve reveal vertices per door. doorI only moves forward, so doorList
    /// must be ordered by ascending corner index.
    /// </summary>
    private void BuildRoomMesh(List<Wall> corners, List<Point2dInt> concaveCorners, List<Door> doorList, bool isExterior) {
        int roomVertexTotal = corners.Count * 4 + doorList.Count * 4;
        List<Vector3> newVertices = new List<Vector3>();
        List<Vector3> ceiling = new List<Vector3>();
        List<Vector3> doorVertices = new List<Vector3>();
        List<Vector2> newUV = new List<Vector2>();
        List<Vector2> doorUV = new List<Vector2>();
        List<Vector2> ceilingUV = new List<Vector2>();
        List<int> newTriangles = new List<int>();
        List<int> doorTriangles = new List<int>();
        int doorI = 0, cornerIndex = 0;
        List<Point2dInt> wallVertices = new List<Point2dInt>();
        List<Point2dInt> doorTopVertices = new List<Point2dInt>();
        List<Point2dInt> ceilingVertices = new List<Point2dInt>();
        // i advances by 4 per wall plus 4 per door (see doorI++), so cornerIndex stays within
        // corners only if every door is consumed within its own wall.
        for (int i = 0; i < roomVertexTotal; i += 4) {
            wallVertices.Clear();
            doorTopVertices.Clear();
            int wallStartIndex = i;
            float localTopFloor = floorHeight + (isExterior ? buildingHeight : roomHeight);



            newVertices.Add(new Vector3(corners[cornerIndex].p.x * scale, localTopFloor, corners[cornerIndex].p.y * scale));
            newVertices.Add(new Vector3(corners[cornerIndex].p.x * scale, 0, corners[cornerIndex].p.y * scale));
            ceiling.Add(new Vector3(corners[cornerIndex].p.x * scale, localTopFloor, corners[cornerIndex].p.y * scale));
            newUV.Add(new Vector2(0, localTopFloor) / texScale);
            newUV.Add(new Vector2(0, 0));
            ceilingUV.Add(new Vector2(corners[cornerIndex].p.x, corners[cornerIndex].p.y) / texScale);
            // The wall is triangulated as a 2D outline of (distance along the wall, height). The
            // 2D heights -2 and buildingHeight only shape that outline, and its points are listed
            // in the same order as the 3D vertices, so its indices map directly onto them.
            int wallStart = corners[cornerIndex].isAlongXAxis ? corners[cornerIndex].p.x : corners[cornerIndex].p.y;
            int wallEnd = corners[cornerIndex].isAlongXAxis ? corners[(cornerIndex + 1) % corners.Count].p.x : corners[(cornerIndex + 1) % corners.Count].p.y;
            wallVertices.Add(new Point2dInt(wallStart, (int)buildingHeight));
            wallVertices.Add(new Point2dInt(wallStart, -2));
            ceilingVertices.Add(corners[cornerIndex].p);
            //Add all vertices for walls
            while (doorI < doorList.Count && doorList[doorI].i == cornerIndex) {
                Point2dInt doorCenter = doorList[doorI].wallPos;
                Point2dInt dir = doorList[doorI].dir;
                // Interior doors reverse dir. Exterior doors instead move the door position one
                // cell along dir.
                if (!isExterior) {
                    dir = new Point2dInt(-dir.x, -dir.y);
                } else {
                    doorCenter.x += dir.x;
                    doorCenter.y += dir.y;
                }
                newVertices.Add(new Vector3(doorCenter.x * scale, 0, doorCenter.y * scale));
                newVertices.Add(new Vector3(doorCenter.x * scale, doorHeight + floorHeight, doorCenter.y * scale));
                // The opening is one grid cell wide, running from doorCenter to doorCenter +
                // (-dir.y, dir.x).
                newVertices.Add(new Vector3((doorCenter.x - dir.y) * scale, doorHeight + floorHeight, (doorCenter.y + dir.x) * scale));
                newVertices.Add(new Vector3((doorCenter.x - dir.y) * scale, 0, (doorCenter.y + dir.x) * scale));

                //Add vertices AGAIN for the inverse of the doorway (fix for MeshCollider. why isn't it double-sided??)
                for (int j = 8; j > 2; j--) {
                    Vector3 doorVertex = newVertices[newVertices.Count - j / 2];
                    doorVertices.Add(doorVertex);
                    if (isExterior) {
                        doorVertices.Add(new Vector3(doorVertex.x - dir.x, doorVertex.y, doorVertex.z - dir.y));
                    } else {
                        doorVertices.Add(new Vector3(doorVertex.x + dir.x, doorVertex.y, doorVertex.z + dir.y));
                    }
                }

                //Triangle indices for door
                doorTriangles.AddRange(GenerateDoorIndices(doorI * 12));
                doorUV.AddRange(GenerateDoorUVs());

                int doorPosOnWall = corners[cornerIndex].isAlongXAxis ? doorCenter.x : doorCenter.y;
                int doorPosOnWallPostDir = corners[cornerIndex].isAlongXAxis ? doorCenter.x - dir.y : doorCenter.y + dir.x;

                newUV.Add(new Vector2(doorPosOnWall - wallStart, 0) / texScale);
                newUV.Add(new Vector2(doorPosOnWall - wallStart, doorHeight + floorHeight) / texScale);
                newUV.Add(new Vector2(doorPosOnWallPostDir - wallStart, doorHeight + floorHeight) / texScale);
                newUV.Add(new Vector2(doorPosOnWallPostDir - wallStart, 0) / texScale);

                // The door notch rises to buildingHeight - 1, below the wall top, so its two top
                // points are reflex and are passed as concave corners.
                wallVertices.Add(new Point2dInt(doorPosOnWall, -2));
                wallVertices.Add(new Point2dInt(doorPosOnWall, (int)(buildingHeight - 1)));
                doorTopVertices.Add(wallVertices[wallVertices.Count - 1]);
                wallVertices.Add(new Point2dInt(doorPosOnWallPostDir, (int)(buildingHeight - 1)));
                doorTopVertices.Add(wallVertices[wallVertices.Count - 1]);
                wallVertices.Add(new Point2dInt(doorPosOnWallPostDir, -2));

                if (isExterior) {
                    groundData.SmoothDoorway(doorList[doorI].wallPos, doorList[doorI].dir, floorHeight);
                }

                doorI++;
                i += 4;
            }
            newVertices.Add(new Vector3(corners[(cornerIndex + 1) % corners.Count].p.x * scale, 0, corners[(cornerIndex + 1) % corners.Count].p.y * scale));
            newVertices.Add(new Vector3(corners[(cornerIndex + 1) % corners.Count].p.x * scale, localTopFloor, corners[(cornerIndex + 1) % corners.Count].p.y * scale));

            //Cheap hack for UVs
            newUV.Add(new Vector2(wallEnd - wallStart, 0) / texScale);
            newUV.Add(new Vector2(wallEnd - wallStart, localTopFloor) / texScale);

            wallVertices.Add(new Point2dInt(wallEnd, -2));
            wallVertices.Add(new Point2dInt(wallEnd, (int)buildingHeight));

            //Wall triangles
            List<int> wallTriangles = EarClipPolygon(wallVertices, doorTopVertices, wallStartIndex, wallEnd - wallStart < 0, corners[cornerIndex].cornerFlip);
            newTriangles.AddRange(OffsetIndexList(wallTriangles, vertices.Count));
            cornerIndex++;
        }
        newVertices.AddRange(ceiling);
        // Door vertices follow the walls and the ceiling, so their indices are shifted past both.
        doorTriangles = OffsetIndexList(doorTriangles, vertices.Count + newVertices.Count);
        newVertices.AddRange(doorVertices);
        newUV.AddRange(ceilingUV);
        newUV.AddRange(doorUV);

        //Ceiling triangles
        // Ceiling vertices start right after the roomVertexTotal wall and door vertices. That
        // holds only if the four-per-corner and four-per-door counts match what was added.
        List<int> ceilingTriangles = EarClipPolygon(ceilingVertices, concaveCorners, roomVertexTotal + vertices.Count, false, false);
        newTriangles.AddRange(ceilingTriangles);
        newTriangles.AddRange(doorTriangles);
        if (!isExterior) {
            // Reversing the whole flat list flips every triangle's winding: [a,b,c,d,e,f] becomes
            // triangles (f,e,d) and (c,b,a).
            newTriangles.Reverse();
        }
        vertices.AddRange(newVertices);
        uv.AddRange(newUV);
        triangles.AddRange(newTriangles);
    }
    private List<int> OffsetIndexList(List<int> source, int offset) {
        List<int> ret = new List<int>();
        for (int i = 0; i < source.Count; i++) {
            ret.Add(source[i] + offset);
        }
        return ret;
    }
    /// <summary>
    /// Three quads from twelve vertices, each as (2,1,0) and (1,2,3). With offset 12, the first
    /// quad is 14,13,12,13,14,15.
    /// </summary>
    private List<int> GenerateDoorIndices(int offset) {
        List<int> ret = new List<int>();
        for (int i = 0; i < 12; i += 4) {
            ret.AddRange(new int[] { offset + i + 2, offset + i + 1, offset + i, offset + i + 1, offset + i + 2, offset + i + 3 });
        }
        return ret;
    }
    /// <summary>
    /// Twelve UVs in the same order as the door vertices. The top quad uses height 1 instead of the
    /// door height.
    /// </summary>
    private List<Vector2> GenerateDoorUVs() {
        return new List<Vector2>(new Vector2[]{
                new Vector2(0, 0) / texScale,
                new Vector2(0.5f, 0) / texScale,
                new Vector2(0, floorHeight+doorHeight) / texScale,
                new Vector2(0.5f, floorHeight+doorHeight) / texScale,

                new Vector2(0, 0) / texScale,
                new Vector2(0.5f, 0) / texScale,
                new Vector2(0, 1) / texScale,
                new Vector2(0.5f, 1) / texScale,

                new Vector2(0.5f, floorHeight+doorHeight) / texScale,
                new Vector2(0, floorHeight+doorHeight) / texScale,
                new Vector2(0.5f, 0) / texScale,
                new Vector2(0, 0) / texScale,
            });
    }
    /// <summary>
    /// Ear clipping: a vertex is an ear tip if it is not concave and no other concave corner lies
    /// in its triangle. concaveCorners is edited in place, so for ceilings the Room's own list
    /// shrinks as corners become convex.
    /// </summary>
    private List<int> EarClipPolygon(List<Point2dInt> corners, List<Point2dInt> concaveCorners, int offset, bool isInverted, bool cornerFlip) {
        List<IndexedPoint> indexedCorners = new List<IndexedPoint>();
        for (int i = 0; i < corners.Count; i++) {
            indexedCorners.Add(new IndexedPoint(corners[i], i + offset));
        }
        int candidate = 2;
        bool consider = true;

        List<int> output = new List<int>();

        while (indexedCorners.Count > 2) {
            // A reflex vertex cannot be an ear tip.
            if (!concaveCorners.Contains(indexedCorners[candidate % indexedCorners.Count].p)) {
                consider = true;
                int a = (candidate - 1) % indexedCorners.Count;
                int b = (candidate) % indexedCorners.Count;
                int c = (candidate + 1) % indexedCorners.Count;

                for (int i = 0; i < concaveCorners.Count; i++) {

                    // ReferenceEquals compares identity, not coordinates, to exclude a and c
                    // themselves.
                    if (!ReferenceEquals(concaveCorners[i], indexedCorners[a].p) && !ReferenceEquals(concaveCorners[i], indexedCorners[c].p) && PointInTriangle(concaveCorners[i], indexedCorners[a].p, indexedCorners[b].p, indexedCorners[c].p, cornerFlip)) {
                        consider = false;
                        break;
                    }
                }
                if (consider) {
                    output.Add(indexedCorners[b].i);
                    output.Add(indexedCorners[a].i);
                    output.Add(indexedCorners[c].i);
                    // t1 runs into a, t2 is the new edge a→c, and t3 runs out of c. The test value
                    // is the negated 2D cross product: t1=(1,0), t2=(0,1) gives 0*0 - 1*1 = -1,
                    // which is below zero, so in a non-inverted outline a is now convex and is
                    // dropped.
                    Point2dInt t1 = indexedCorners[a].p - indexedCorners[(candidate - 2) % indexedCorners.Count].p;
                    Point2dInt t2 = indexedCorners[c].p - indexedCorners[a].p;
                    Point2dInt t3 = indexedCorners[(candidate + 2) % indexedCorners.Count].p - indexedCorners[c].p;
                    if (isInverted) {
                        if (t1.y * t2.x - t1.x * t2.y > 0) {
                            concaveCorners.Remove(indexedCorners[a].p);
                        }
                        if (t2.y * t3.x - t2.x * t3.y > 0) {

                            concaveCorners.Remove(indexedCorners[c].p);
                        }
                    } else {
                        if (t1.y * t2.x - t1.x * t2.y < 0) {
                            concaveCorners.Remove(indexedCorners[a].p);
                        }
                        if (t2.y * t3.x - t2.x * t3.y < 0) {

                            concaveCorners.Remove(indexedCorners[c].p);
                        }
                    }
                    // After removal, index b holds c (barring wrap-around), and the decrement
                    // followed by ++ makes c the next tip tried.
                    indexedCorners.RemoveAt(b);
                    candidate--;
                }
            }
            // candidate grows without bound while no ear is found. This cap returns the triangles
            // gathered so far.
            if (candidate > 1000000) {
                Debug.Log("uh");
                break;
            }
            candidate++;
        }
        return output;
    }
    /// <summary>
    /// Reads only finalDoors, so it needs AddBonusDoors first. The shared vertex lists are never
    /// cleared, so a second call would append every room again.
    /// </summary>
    public void FinalizeMesh() {
        foreach (Room r in rooms) {
            BuildRoomMesh(r.corners, r.concaveCorners, r.finalDoors, r.isExterior);
        }
        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.uv = uv.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.RecalculateNormals();
        building.GetComponent<MeshFilter>().mesh = mesh;
        building.GetComponent<MeshCollider>().sharedMesh = mesh;
    }
    /// <summary>
    /// Used doors become openings and free their grid nodes. In addition, each room except index 1
    /// may gain at most one opening to the outside.
    /// </summary>
    public void AddBonusDoors(bool[,] isBuilding) {
        //Initialize final doors
        for (int i = rooms.Count-1; i >= 0; i--) {
            // tag set means the room takes no further outside door. It starts true for room 1 and
            // is set after the first door is added.
            bool tag = i == 1;
            foreach (Door d in rooms[i].doors) {
                if (d.isUsed) {
                    rooms[i].finalDoors.Add(d);
                    TerrainGeneration.nodeList[d.pos.x, d.pos.y].available = true;
                    if (addLights) {
                        GameObject g = Object.Instantiate(groundData.doorLight);
                        g.transform.position = new Vector3((d.pos.x + 0.5f) * scale, floorHeight + doorHeight, (d.pos.y + 0.5f) * scale);
                    }
                } else if(!tag && !isBuilding[d.pos.y - d.dir.y, d.pos.x - d.dir.x] && Random.value < 0.06f) { //Final doors for outside
                    tag = true;
                    // The matching door on rooms[0] is found by grid position, and both sides are
                    // added as openings.
                    foreach (Door d2 in rooms[0].doors) {
                        if (d2.pos.x == d.pos.x && d2.pos.y == d.pos.y) {
                            rooms[0].finalDoors.Add(d2);
                            rooms[i].finalDoors.Add(d);
                            TerrainGeneration.nodeList[d.pos.x, d.pos.y].available = true;
                            if (addLights) {
                                GameObject g = Object.Instantiate(groundData.doorLight);
                                g.transform.position = new Vector3((d.pos.x + 0.5f) * scale, floorHeight + doorHeight, (d.pos.y + 0.5f) * scale);
                            }
                            break;
                        }
                    }
                }
            }
            // Iterating from the last room down means rooms[0] is sorted only after every room has
            // added its outside doors to it.
            rooms[i].finalDoors.Sort((Door a, Door b) => { return a.globalDoorId - b.globalDoorId; });
        }
    }

    /// <summary>
    /// Sign-of-cross-product test: s is inside when it lies on the same side of each edge. flip
    /// switches the bc test between &gt; and &gt;=, which changes how a point lying exactly on line
    /// bc is classified.
    /// </summary>
    private static bool PointInTriangle(Point2dInt s, Point2dInt a, Point2dInt b, Point2dInt c, bool flip) {
        int as_x = s.x - a.x;
        int as_y = s.y - a.y;

        bool s_ab = ((b.x - a.x) * (as_y) - (b.y - a.y) * (as_x)) > 0;

        if (((c.x - a.x) * (as_y) - (c.y - a.y) * (as_x) > 0) == s_ab) return false;



        if (flip && (((c.x - b.x) * (s.y - b.y) - (c.y - b.y) * (s.x - b.x)) >= 0) != s_ab) return false;
        else if (!flip && (((c.x - b.x) * (s.y - b.y) - (c.y - b.y) * (s.x - b.x)) > 0) != s_ab) return false;

        return true;
    }

    /// <summary>
    /// Fisher–Yates shuffle. The integer Random.Range excludes its upper bound, so randomIndex lies
    /// in [i, Count-1] and an element may swap with itself.
    /// </summary>
    private static void Shuffle(List<Door> list) {
        for (int i = 0; i < list.Count; i++) {
            Door temp = list[i];
            int randomIndex = Random.Range(i, list.Count);
            list[i] = list[randomIndex];
            list[randomIndex] = temp;
        }
    }
}
/// <summary>
/// One doorway candidate: pos is the grid cell, wallPos the mesh position, dir its facing, i the
/// index of the room corner whose wall holds it, and isUsed marks it as traversed.
/// </summary>
public class Door {
    public Point2dInt pos;
    public Point2dInt wallPos;
    public Point2dInt dir;
    public int i;
    public bool isUsed;
    private static int totalDoors = 0;
    public int globalDoorId;

    public Door(Point2dInt pos, Point2dInt wallPos, Point2dInt dir, int cornerIndex, bool isUsed) {
        this.pos = pos;
        this.isUsed = isUsed;
        this.wallPos = wallPos;
        this.dir = dir;
        this.i = cornerIndex;
        // Ids rise in creation order, and sorting finalDoors by them recovers the walk order.
        this.globalDoorId = totalDoors;
        totalDoors++;
    }
    /// <summary>
    /// The copy builds new points, so edits to its points do not reach the original, and it takes a
    /// new, larger id.
    /// </summary>
    public Door(Door door) {
        this.pos = new Point2dInt(door.pos.x, door.pos.y);
        this.isUsed = door.isUsed;
        this.wallPos = new Point2dInt(door.wallPos.x, door.wallPos.y);
        this.dir = new Point2dInt(door.dir.x, door.dir.y);
        this.i = door.i;
        this.globalDoorId = totalDoors;
        totalDoors++;
    }
}
/// <summary>
/// doors holds all shuffled candidates, while finalDoors holds only the doors that are cut into the
/// mesh.
/// </summary>
public class Room {
    public List<Door> doors;
    public List<Door> finalDoors;
    public List<Building.Wall> corners;
    public List<Point2dInt> concaveCorners;
    public bool isExterior;
    public int id;
    public Room(List<Door> doors, List<Building.Wall> corners, List<Point2dInt> concaveCorners, bool isExterior, int id) {
        this.doors = doors;
        this.corners = corners;
        this.concaveCorners = concaveCorners;
        this.isExterior = isExterior;
        this.id = id;
        this.finalDoors = new List<Door>();
    }
}

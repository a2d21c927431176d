/*
 * Turns a chunk into Unity objects. Quads of every non-air block in both layers go into a shared
 * static QuadCollector and are sorted; each non-empty pair of shader buffer and mesh number then
 * becomes one Mesh object under a single group. If the chunk has solid shapes, a collision object
 * is added with merged boxes for full blocks and each other shape's own collider. Because the
 * collector is static, all calls share its buffers, one chunk at a time.
 */
using System;
using UnityEngine;

public static class ChunkMesher {
    /// <summary>
    /// Two triangles per quad over its four vertices: 0 top-left, 1 top-right, 2 bottom-left and 3
    /// bottom-right, as laid out in CreateMeshFromQuads.
    /// </summary>
    private static readonly int[] triOrder = new[] {
        0, 1, 2,
        1, 3, 2,
    };

    private static Vector3 normal = new Vector3(0, -1f, 0);

    /// <summary>
    /// Background quads are collected before foreground ones.
    /// </summary>
    private static readonly BlockLayer[] layerOrder = { BlockLayer.BG, BlockLayer.FG };
    private static QuadCollector quadCollector = new QuadCollector();

    private static void CollectQuads(QuadCollector collector, World world, Chunk chunk, BlockPos chunkBlockPos) {
        foreach (BlockLayer layer in layerOrder) {
            for (int y = 0; y < Chunk.CHUNK_SIZE; ++y) {
                for (int x = 0; x < Chunk.CHUNK_SIZE; ++x) {
                    BlockPos pos = new BlockPos(chunkBlockPos.X + x, chunkBlockPos.Y + y, layer);
                    BlockState blockState = chunk.GetBlockState(pos);
                    Block block = blockState.Block;

                    if (block != Blocks.AIRBLOCK) {
                        block.GetQuads(world, pos, blockState, collector);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds four vertices and two triangles for each quad of one mesh number. Each quad's Colors
    /// gives the vertex color from column 0, and column 1 is split over uv2 (r, g) and uv3 (b, a).
    /// For example, quad 2 uses vertices 8 to 11 and triangle entries 12 to 17, which read 8, 9,
    /// 10, 9, 11, 10.
    /// </summary>
    private static Mesh CreateMeshFromQuads(QuadBuffer quadBuffer, int meshNum) {
        int numQuads = quadBuffer.MeshQuadCount(meshNum);

        int numVertices = numQuads * 4;
        int numTris = numQuads * 2;

        var newVertices = new Vector3[numVertices];
        var newUV1 = new Vector2[numVertices];

        var newTriangles = new int[numTris * 3];

        var newNormals = new Vector3[numVertices];
        var newColors = new Color[numVertices];
        var newUV2 = new Vector2[numVertices];
        var newUV3 = new Vector2[numVertices];

        int v0 = 0;
        int v1 = 1;
        int v2 = 2;
        int v3 = 3;

        for (int i = 0; i < numQuads; ++i) {
            QueuedQuad queued = quadBuffer.GetQuad(meshNum, i);
            int posX = queued.X;
            int posY = queued.Y;

            Quad quad = queued.Quad;

            Vector2[] uvs = quad.Icon.UVs;
            Rect rect = quad.Rect;
            Color[,] colors = queued.Colors;

            newVertices[v0] = new Vector3(posX + rect.xMin, posY + rect.yMax, 0);
            newVertices[v1] = new Vector3(posX + rect.xMax, posY + rect.yMax, 0);
            newVertices[v2] = new Vector3(posX + rect.xMin, posY + rect.yMin, 0);
            newVertices[v3] = new Vector3(posX + rect.xMax, posY + rect.yMin, 0);

            newNormals[v0] = newNormals[v1] = newNormals[v2] = newNormals[v3] = normal;

            newUV1[v0] = uvs[0];
            newUV1[v1] = uvs[1];
            newUV1[v2] = uvs[2];
            newUV1[v3] = uvs[3];

            newColors[v0] = colors[0, 0];
            newColors[v1] = colors[1, 0];
            newColors[v2] = colors[2, 0];
            newColors[v3] = colors[3, 0];

            newUV2[v0].x = colors[0, 1].r; newUV2[v0].y = colors[0, 1].g;
            newUV3[v0].x = colors[0, 1].b; newUV3[v0].y = colors[0, 1].a;

            newUV2[v1].x = colors[1, 1].r; newUV2[v1].y = colors[1, 1].g;
            newUV3[v1].x = colors[1, 1].b; newUV3[v1].y = colors[1, 1].a;

            newUV2[v2].x = colors[2, 1].r; newUV2[v2].y = colors[2, 1].g;
            newUV3[v2].x = colors[2, 1].b; newUV3[v2].y = colors[2, 1].a;

            newUV2[v3].x = colors[3, 1].r; newUV2[v3].y = colors[3, 1].g;
            newUV3[v3].x = colors[3, 1].b; newUV3[v3].y = colors[3, 1].a;

            int t = i * 6;
            newTriangles[t + 0] = v0 + triOrder[0];
            newTriangles[t + 1] = v0 + triOrder[1];
            newTriangles[t + 2] = v0 + triOrder[2];
            newTriangles[t + 3] = v0 + triOrder[3];
            newTriangles[t + 4] = v0 + triOrder[4];
            newTriangles[t + 5] = v0 + triOrder[5];

            v0 += 4;
            v1 += 4;
            v2 += 4;
            v3 += 4;
        }

        Mesh mesh = new Mesh {
            vertices = newVertices,
            triangles = newTriangles,
            uv = newUV1,
            uv2 = newUV2,
            uv3 = newUV3,
            colors = newColors,
            normals = newNormals,
        };

        return mesh;
    }

    /// <summary>
    /// Scans each foreground row and merges runs of consecutive FullBox cells into one
    /// BoxCollider2D; every other non-Empty shape adds its own collider through AddCollider. Going
    /// one column past the edge closes a run that reaches it. For example, full boxes at x 3 to 6
    /// in row y give size 4 and offset (5, y + 0.5). Platform colliders are flagged for the
    /// PlatformEffector2D added at the end.
    /// </summary>
    public static void AddCollisionObjects(GameObject host, Chunk chunk) {
        bool lastSolid = false;
        int lastSolidStart = 0;
        bool hasPlatform = false;
        for (int y = 0; y < Chunk.CHUNK_SIZE; ++y) {
            lastSolidStart = 0;
            lastSolid = false;
            for (int x = 0; x <= Chunk.CHUNK_SIZE; ++x) {
                bool fullBox = false;
                // Local coordinates are enough here because GetBlockShape masks the position, and
                // the host object is placed at the chunk's origin.
                BlockPos pos = new BlockPos(x, y, BlockLayer.FG);
                if (x < Chunk.CHUNK_SIZE) {
                    var shape = chunk.GetBlockShape(pos);
                    fullBox = shape == BlockShapes.FullBox;
                    if (!fullBox && shape != BlockShapes.Empty) {
                        var collider = shape.AddCollider(host, pos);
                        if (shape.Platform && collider != null) {
                            hasPlatform = true;
                            collider.usedByEffector = true;
                        }
                    }
                }
                if (fullBox != lastSolid) {
                    lastSolid = fullBox;
                    if (fullBox) {
                        lastSolidStart = x;
                    }
                    else {
                        int size = x - lastSolidStart;

                        var box = host.AddComponent<BoxCollider2D>();
                        box.offset = new Vector2((float) lastSolidStart + size / 2f, (float) y + 0.5f);
                        box.size = new Vector2(size, 1f);
                    }
                }
            }
        }

        if (hasPlatform) host.AddComponent<PlatformEffector2D>().surfaceArc = 90f;
    }

    /// <summary>
    /// The sorting layer is "Blocks" plus the layer name, and the sorting order is chunk X + Y plus
    /// the mesh number within the layer.
    /// </summary>
    public static GameObject CreateMeshObject(Mesh mesh, BlockLayer blockLayer, int layerMeshNum, ChunkPos chunkPos, BlockPos blockPos, int shaderID) {
        var meshObj = new GameObject("Chunkmesh_" + blockLayer + layerMeshNum + "-" + shaderID) {
            transform = {
                position = new Vector3(blockPos.X, blockPos.Y, 0)
            }
        }; //Assign mesh to gameobject
        var filter = meshObj.AddComponent<MeshFilter>();
        filter.mesh = mesh;

        // Reads the shader name from the static collector's buffer for shaderID, so it relies on
        // those buffers holding the current chunk, as they do inside Mesh.
        string shader = quadCollector.QuadBuffers[shaderID].ShaderName;
        var blockMaterial = BlockSpriteAtlas.AddMeshRenderer(meshObj, shader);
        blockMaterial.sortingLayerName = "Blocks" + blockLayer;
        blockMaterial.sortingOrder = chunkPos.Y + chunkPos.X + layerMeshNum;

        return meshObj;
    }

    public static GameObject CreateCollisionObject(string suffix, ChunkPos chunkPos, BlockPos blockPos) {
        return new GameObject("Chunkcoll" + chunkPos) {
            transform = {
                position = new Vector3(blockPos.X, blockPos.Y, 0)
            }
        }; 
    }

    /// <summary>
    /// Returns null when the chunk has no solid shapes and no meshes, which AddMesh accepts.
    /// </summary>
    public static ChunkMeshContainer Mesh(Chunk chunk) {
        World world = chunk.World;
        BlockPos blockPos = chunk.BlockPos;
        ChunkPos chunkPos = chunk.Pos;

        quadCollector.Begin();
        CollectQuads(quadCollector, world, chunk, blockPos);
        quadCollector.Sort();

        { // Layer + z ordering
            bool solids = chunk.HasSolids;
            int numMeshes = quadCollector.MeshCount;
            if (solids || numMeshes > 0) {
                var chunkMeshGroup = new GameObject("chunkmesh" + chunk.Pos);
                Mesh[] meshes = new Mesh[numMeshes];
                int meshIdx = 0;
                foreach (var buffer in quadCollector.QuadBuffers) {
                    for (int meshNum = 0; meshNum < 32; ++meshNum) {
                        if (buffer.MeshQuadCount(meshNum) > 0) {
                            Mesh mesh = CreateMeshFromQuads(buffer, meshNum);

                            // Mesh numbers 0 to 15 are background and 16 to 31 foreground; meshNum
                            // & 15 gives the number within the layer, so 17 becomes foreground
                            // mesh 1.
                            BlockLayer layer = meshNum > 15 ? BlockLayer.FG : BlockLayer.BG;

                            var meshObj = CreateMeshObject(mesh, layer, meshNum & 15, chunkPos, blockPos, buffer.ShaderID);
                            meshObj.transform.parent = chunkMeshGroup.transform;
                            meshes[meshIdx++] = mesh;
                        }
                    }
                }
                if (solids) {
                    var collisionObject = CreateCollisionObject("CL", chunkPos, blockPos);
                    collisionObject.transform.parent = chunkMeshGroup.transform;

                    AddCollisionObjects(collisionObject, chunk);
                }
                return new ChunkMeshContainer(chunkMeshGroup, meshes);
            }

            return null;
        }
    }
}

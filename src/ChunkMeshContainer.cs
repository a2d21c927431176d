/*
 * Owns a chunk's generated meshes and the GameObject group holding their render and collision
 * objects, and destroys all of them together.
 */
using System;
using UnityEngine;

public class ChunkMeshContainer {
    private readonly Mesh[] meshes;
    public GameObject ChunkMeshGroup { get; }

    public ChunkMeshContainer(GameObject chunkMeshGroup, Mesh[] meshes) {
        ChunkMeshGroup = chunkMeshGroup;
        this.meshes = meshes;
    }

    public void FreeMeshes() {
        foreach(var mesh in meshes) {
            UnityEngine.Object.Destroy(mesh);
        }
        // Unity defers Object.Destroy to the end of the frame, so childCount stays stable during
        // this loop.
        for (int i = 0; i < ChunkMeshGroup.transform.childCount; ++i) {
            UnityEngine.Object.Destroy(ChunkMeshGroup.transform.GetChild(i).gameObject);
        }
        UnityEngine.Object.Destroy(ChunkMeshGroup);
    }
}

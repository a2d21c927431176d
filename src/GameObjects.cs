/*
 * Lazily caches the main camera and the scene's Canvas, and creates a parent object for chunk
 * meshes on first use.
 */
using UnityEngine;

public class GameObjects
{
    private Camera cam;
    private GameObject chunksMeshes;
    private GameObject canvas;

    public Camera Cam => cam ?? (cam = Camera.main);

    public GameObject ChunkMeshes => chunksMeshes ?? (chunksMeshes = new GameObject("Chunkmeshes"));

    public GameObject Canvas => canvas ?? (canvas = GameObject.Find("Canvas"));
}

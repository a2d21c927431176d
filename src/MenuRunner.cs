using UnityEngine;
using Assets.Scripts.Network;

public class MenuRunner : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // All per-frame screen logic is delegated to the static GameScreen.
        GameScreen.Init();
    }

    // Update is called once per frame
    void Update()
    {
        GameScreen.Update();
    }
}

/*
 * Measures frame rate over 100-call windows and shows it in a line registered with the game's
 * debug panel.
 */
using UnityEngine;

public class FPS
{
    private int updates;
    private float lastTime;
    public int Rate { get; private set; }

    public FPS()
    {
        Game.Instance.Debug.Add(new Debug.Line("FPS", build =>
        {
            build.Append('§').Append('a').Append(Rate).Append('§').Append('r');
        }));
    }

    public void Update()
    {
        // On every 100th call, Rate is 100 divided by the seconds elapsed; for example, 2 s gives
        // 50.
        if (updates++ % 100 == 99)
        {
            float diff = Time.time - lastTime;
            Rate = Mathf.RoundToInt(100f / diff);
            lastTime = Time.time;
            updates = 0;
        }
    }
}

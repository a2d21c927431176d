/*
 * Unity component that builds a noise chain from an ordered list of NoiseDemo stages and renders
 * it as a grayscale texture on a new sprite object. Start creates the texture and sprite and
 * renders once. Update re-renders every timer seconds while autoRecalculate is on. Run starts from
 * the first stage's parameterless output, and each later enabled stage either wraps or replaces
 * the chain. Run can then add a Select at 0.5 and a 1/128 domain scale before seeding the chain
 * and sampling one value per pixel.
 */
using System.Collections.Generic;
using AccidentalNoise;
using UnityEngine;

public class NoiseVisualizer : MonoBehaviour
{
    public List<NoiseDemo> noiseDemos = new List<NoiseDemo>();
    public int width = 512;
    public int height = 256;
    public bool autoScale = true;
    public bool autoThreshold = true;
    public Texture2D tex2D;
    public float timer = 1f;
    public bool autoRecalculate;
    public float timerCur;
    public uint seed;

    public void Start()
    {
        this.tex2D = new Texture2D(this.width, this.height);
        this.tex2D.filterMode = FilterMode.Point;
        GameObject gameObject = new GameObject();
        gameObject.name = "Noise Texture";
        // The sprite covers the whole texture, with its pivot at the centre and 16 pixels per
        // world unit.
        gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create((Texture2D) this.tex2D, new Rect(0.0f, 0.0f, (float) this.width, (float) this.height), new Vector2(0.5f, 0.5f), 16f);
        this.Run();
    }

    public void Update()
    {
        if (!this.autoRecalculate)
            return;
        // timerCur accumulates frame time and resets after each render, so a render happens once
        // it reaches timer.
        if ((double) this.timerCur >= (double) this.timer)
        {
            this.Run();
            this.timerCur = 0.0f;
        }
        else
            this.timerCur += Time.deltaTime;
    }

    public void Run()
    {
        if (this.noiseDemos.Count <= 0)
            return;
        // The first stage is used even when it is disabled or not auto. It must be non-null and
        // override the parameterless Run.
        NoiseBase noiseBase = this.noiseDemos[0].Run();
        for (int index = 1; index < this.noiseDemos.Count; ++index)
        {
            if (this.noiseDemos[index] != null && this.noiseDemos[index].enabledFlag)
                noiseBase = this.noiseDemos[index].Auto() ? this.noiseDemos[index].Run(noiseBase) : this.noiseDemos[index].Run();
        }
        if (this.autoThreshold)
            noiseBase = new Select(noiseBase, 0.0, 1.0, 0.5);
        if (this.autoScale)
            noiseBase = new ScaleDomain(noiseBase, 0.0078125);
        noiseBase.SetSeed(this.seed, true);
        for (int x = 0; x < this.tex2D.width; ++x)
        {
            for (int y = 0; y < this.tex2D.height; ++y)
            {
                // y is shifted so that row height/2 samples y = 0. With height 256, row 0 samples
                // -128 and row 255 samples 127.
                float num = (float) noiseBase.Get((double) x, (double) (y - this.height / 2));
                Color color = new Color(num, num, num);
                this.tex2D.SetPixel(x, y, color);
            }
        }
        // SetPixel changes take effect on the displayed texture only after Apply uploads them.
        this.tex2D.Apply();
    }
}

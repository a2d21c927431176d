/*
 * Builds an on-screen health display: a container under the PanelMain object holds one bar per
 * BarType, created in enum order, so Health draws over HealthShadow and Frost over both. Callers
 * reach a bar through the indexer and set its Fill, which resizes that bar's width.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;


public class DisplayHealth
{
    public enum BarType { HealthShadow, Health, Frost }

    private EntityPlayer player;

    private GameObject healthContainer;
    private readonly Bar[] Bars;

    private GameObject MakeHealthContainer()
    {
        GameObject container = new GameObject("HealthContainer");

        // Parent to the PanelMain to render it
        GameObject parent = GameObject.Find("PanelMain");
        container.transform.SetParent(parent.transform);
        container.transform.localScale = new Vector3(1f, 1f, 1f);
        container.transform.localPosition = new Vector3(-57f, -143f);

        return container;
    }

    /// <summary>
    /// The cast works because BarType values run 0, 1, 2 and Bars is built from Enum.GetValues in
    /// that same order, so each index holds its matching bar.
    /// </summary>
    public Bar this[BarType barType] => Bars[(int)barType];

    public DisplayHealth(EntityPlayer player)
    {
        this.player = player;

        healthContainer = MakeHealthContainer();
        healthContainer.AddComponent<RectTransform>().sizeDelta = new Vector2(106, 14);
        healthContainer.AddComponent<Image>().sprite = Resources.Load<Sprite>("UITextures/bars/health_container");

        Bars = new List<BarType>((BarType[])Enum.GetValues(typeof(BarType))).ConvertAll(i => new Bar(healthContainer, i)).ToArray();

        // No frost by default
        this[BarType.HealthShadow].Fill = player.CurrentHP;
        this[BarType.Health].Fill = player.CurrentHP;
        this[BarType.Frost].Fill = 0;
    }

    public class Bar
    {
        public BarType Type { get; }

        public GameObject gameObject;
        public RectTransform rectTransform;

        public Bar(GameObject container, BarType type)
        {
            Type = type;
            string typeStr = type.ToString();

            gameObject = new GameObject(typeStr);

            rectTransform = gameObject.AddComponent<RectTransform>();

            gameObject.transform.SetParent(container.transform);
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

            rectTransform.anchorMin = Vector2.zero;
            // With both anchors at x=0, spanning y from 0 to 1, and a height delta of 0, the bar
            // fills the container's height and grows rightward from its left edge, offset by 3.
            rectTransform.anchorMax = Vector2.up;

            rectTransform.pivot = Vector2.up / 2;
            rectTransform.sizeDelta = new Vector2(100, 0);
            rectTransform.anchoredPosition3D = new Vector3(3, 0, 0);


            Image image = gameObject.AddComponent<Image>();
            image.sprite = Resources.Load<Sprite>("UITextures/bars/bar_" + typeStr.ToLower());
            image.raycastTarget = false;

            // Formats the image like a progress bar
            image.type = Image.Type.Filled;
        }

        /// <summary>
        /// Width is 100 units times the clamped fraction: 0.5 gives 50, 1.7 is clamped to 1 and
        /// gives the full 100, and a negative value gives 0.
        /// </summary>
        public float Fill { set => rectTransform.sizeDelta = new Vector2(100 * Mathf.Clamp01(value), 0); }
    }
}

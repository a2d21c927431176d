/*
 * Builds the player's sprite texture by compositing layered doll sheets. Apply gathers doll layers
 * from the skin, hair and clothing equipment slots, using the bare body when no skin is worn. A
 * coroutine applies the shadow texture, bakes the layers into a 256x256 texture on a worker thread
 * and yields each frame until a completion flag is set. It then assigns the result through a new
 * material to the player's sprite renderers tagged Player. On a server, only the shadow material
 * is applied.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public static class PaperDoll
{
    public enum DollPart : byte
    {
        Head,
        Torso,
        Pelvis,
        LegFore,
        LegBack,
        ShellFore,
        ShellBack,
        Arms
    }

    private class BakeData
    {
        public List<DollTextureLayer> TextureLayers; // Texture per wearable
        public TextureData DstTexture; // 256 x 256 texture
        /// <summary>
        /// The worker thread sets this flag as its last step, and the coroutine polls it once per
        /// frame.
        /// </summary>
        public bool complete;
    }

    /// <summary>
    /// Frames are laid out in declaration order, left to right and row by row, so the order of this
    /// enum fixes each frame's position in the sheet.
    /// </summary>
    private enum FrameID
    {
        I1,

        D1,

        B1, B2,

        J1, J2, J3, J4,

        W1, W2, W3, W4, W5, W6, W7, W8,

        R1, R2, R3, R4, R5, R6, R7, R8,

        C1, C2, C3, C4,

        H1, H2,

        X1,

        F1,

        M1, M2, M3, M4,

        S1, S2,

        X2,
    };

    private static readonly FrameID[] frameIds;

    private const int cH = 36; // Frame height is const
    private const int cW = 32; // Base wide width
    private const int cX = 40; // Extra wide width
    private const int cN = 8; // Slots per row

    private const int resW = 256;
    private const int resH = 256;

    private static readonly RectInt[] sourceFrames;
    private static readonly DollPart[] buildOrder;

    static PaperDoll()
    {
        // S1, S2 and X2 are 40 pixels wide, and every other frame is 32.
        int GetWideCell(FrameID frameID) => frameID == FrameID.S1 || frameID == FrameID.S2 || frameID == FrameID.X2 ? cX : cW;

        // Setup frame ids
        frameIds = (FrameID[])System.Enum.GetValues(typeof(FrameID));

        // Order of assembly for doll parts, this orders depth
        buildOrder = new[]
        {
            DollPart.ShellBack,
            DollPart.LegBack,
            DollPart.Pelvis,
            DollPart.Torso,
            DollPart.Head,
            DollPart.LegFore,
            DollPart.ShellFore,
        };

        // Number of frames
        int frameCount = frameIds.Length;

        // Setup our source frame lookup
        sourceFrames = new RectInt[frameCount];

        int x = 0;
        int y = 0;
        int wide = 0;

        for (int i = 0; i < frameCount; ++i)
        {
            wide = GetWideCell((FrameID)i);
            sourceFrames[i] = new RectInt(x, y, wide, cH);
            x += wide;
            // A row wraps once x passes 224, the last start position where a 32-pixel frame fits.
            // After the eight frames I1 to J4, x is 256, so W1 starts at (0, 36). The frames fill
            // five rows in all.
            if (x > resW - cW)
            {
                y += cH;
                x = 0;
            }
        }
    }

    //============================
    // Server Only
    //============================
    public static IEnumerator ServerBypass(EntityPlayer player)
    {
        var shadowTexture = TextureHelper.LoadTexture("Sprites/Player/player_shadow");
        ApplyMaterial(player, shadowTexture);

        yield break;
    }


    //============================
    // Paper doll apply
    //============================
    public static IEnumerator Apply(EntityPlayer player)
    {
        if (player.World.Game.IsServer)
            return ServerBypass(player);

        List<IDollLayer> dollLayers = new List<IDollLayer>();
        Apply(dollLayers, player);

        return Apply(player, dollLayers);
    }

    public static void Apply(List<IDollLayer> dollLayers, EntityPlayer player)
    {
        // Collect wearables
        var container = player.ProvideContainer("equip");
        // Equip slot 3 supplies the skin, slot 2 the hair and slot 1 the clothing. Layers are
        // appended in that order, so skin comes first and clothing last.
        var eq_body = (ItemStack)container[3].Tram;

        IWearable pieceBody = null;
        if ((eq_body != null) &&
            (eq_body.Item is IWearableProvider wearableBodyProvider) &&
            (wearableBodyProvider.Wearable?.WearType == WearableType.Skin))
        {
            pieceBody = wearableBodyProvider.Wearable;
        }

        if (pieceBody == null)
        {
            // Without a skin wearable in slot 3, the bare body is used, so a body is drawn even
            // when nothing is equipped.
            pieceBody = PlayerBareBody.Instance;
        }

        Apply(dollLayers, pieceBody);

        var eq_head = (ItemStack)container[2].Tram;
        if ((eq_head != null) &&
            (eq_head.Item is IWearableProvider wearableHairProvider) &&
            (wearableHairProvider.Wearable?.WearType == WearableType.Hair))
            Apply(dollLayers, wearableHairProvider.Wearable);

        var eq_clothing = (ItemStack)container[1].Tram;
        if ((eq_clothing != null) &&
            (eq_clothing.Item is IWearableProvider wearableClothingProvider) &&
            (wearableClothingProvider.Wearable?.WearType == WearableType.Clothing))
            Apply(dollLayers, wearableClothingProvider.Wearable);
    }


    public static void Apply(List<IDollLayer> dollLayers, IWearable wearable)
    {
        if (wearable == null)
            return;

        dollLayers.AddRange(wearable.DollLayers);
    }

    private static void BakeThread(BakeData bakeData)
    {
        TextureHelper.ClearTexture(bakeData.DstTexture);

        // Accumulate layers
        foreach (var pi in buildOrder)
        {
            // Each part occupies a five-row band of 180 pixels in a source sheet. Torso (1)
            // therefore reads from y 180, and ShellBack (6) from y 1080.
            Vector2Int offsetPart = new Vector2Int(0, 5 * cH * (byte)pi);

            foreach (var tl in bakeData.TextureLayers)
            {
                if (!tl.UsesPart(pi))
                    continue;

                foreach (var fi in frameIds)
                {
                    // Source section of texture
                    var srcRect = sourceFrames[(int)fi];

                    // Correct source depending on part
                    // For F1 frame, only blit the F1 first part
                    if (fi == FrameID.F1 && pi != 0)
                        continue;

                    // Calc rects
                    var srcOffset = offsetPart + srcRect.position;
                    var sourceRect = new RectInt(srcOffset.x, srcOffset.y, srcRect.width, srcRect.height);
                    // The destination ignores the part offset, so every part and layer composites
                    // into the same frame cell, stacked in buildOrder order.
                    var destRect = srcRect.position;

                    // Combine
                    TextureHelper.CompositeTexture(tl.Texture, bakeData.DstTexture, sourceRect, destRect, tl.Translator);
                }
            }
        }

        {
            // Right hand
            Vector2Int offsetPart = new Vector2Int(0, 5 * cH);
            foreach (var tl in bakeData.TextureLayers)
            {
                if (!tl.UsesPart(DollPart.Arms))
                    continue;

            const FrameID fi = FrameID.F1;
                // Source section of texture
                var srcRect = sourceFrames[(int)fi];

                // Calc rects
                var srcOffset = offsetPart + srcRect.position;
                var sourceRect = new RectInt(srcOffset.x, srcOffset.y, srcRect.width, srcRect.height);
                var destRect = srcRect.position;
                // Layers using Arms copy F1 from source (224, 288), which is the band at y 180
                // plus F1's cell at (224, 108). They write it to (224, 216), below the five rows
                // of frames.
                destRect.y += 3 * 36; // offset for F1 in row 3

                // Combine
                TextureHelper.CompositeTexture(tl.Texture, bakeData.DstTexture, sourceRect, destRect, tl.Translator);
            }
        }

        // Setting the flag only after all compositing means the coroutine resumes once the texture
        // is fully drawn.
        bakeData.complete = true;
    }

    private static IEnumerator Apply(EntityPlayer player, List<IDollLayer> dollLayers)
    {
        //============================
        // Shadow
        //============================
        var shadowTexture = TextureHelper.LoadTexture("Sprites/Player/player_shadow");
        ApplyMaterial(player, shadowTexture);

        //============================
        // Baking
        //============================

        // Texture lookup
        // Source texture
        // Destination texture
        var bakeData = new BakeData()
        {
            TextureLayers = dollLayers.ConvertAll(i => new DollTextureLayer(player, i)),
            DstTexture = new TextureData(player.PlayerModel.RealTexture ??
                TextureHelper.CreateTexture(resW, resH)
            )
        };

        // Compositing runs off the main thread, while the loop below yields a frame at a time
        // until the flag is set.
        var thread = new Thread(() => BakeThread(bakeData));
        thread.Start(); // run thread

        // Wait until completion flag
        while (!bakeData.complete)
            yield return null;

        // Join to sync thread termination
        thread.Join();

        //============================
        // Reference
        //============================
        player.PlayerModel.RealTexture = bakeData.DstTexture.Source;
        bakeData.DstTexture.Apply();

        ApplyMaterial(player, bakeData.DstTexture.Source);

        //************************
        //* SUSPEND EXECUTION
        //************************
        yield return null;

        bakeData = null;
        // One frame after the new material is assigned, unreferenced assets are unloaded, such as
        // materials replaced by earlier ApplyMaterial calls.
        Resources.UnloadUnusedAssets();
    }

    private static void ApplyMaterial(EntityPlayer player, Texture texture)
    {
        // A new material is created on every call, so a full Apply creates two: one for the shadow
        // and one for the baked texture.
        var mat = new Material(Shader.Find("Unlit/PlayerShader"));
        mat.SetTexture("_RealTex", texture);

        foreach (var rend in player.PlayerModel.GetComponentsInChildren<SpriteRenderer>(true))
        {
            // Only renderers tagged Player receive the material. Inactive children are included
            // because of the true argument.
            if (rend.gameObject.CompareTag("Player"))
            {
                rend.material = mat;
            }
        }
    }
}

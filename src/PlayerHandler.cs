/*
 * Serves as the entry point for player actions. It creates client-controlled and
 * network-controlled players and forwards block break, pick, use and vocalize requests to four
 * handlers that PostInit prepares. Interact sends a network message when the player should update
 * the server, then always runs the interaction locally through the carry handler.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Network.Messages;
using UnityEngine;

public class PlayerHandler
{
    private BlockBreakHandler BlockBreakHandler = new BlockBreakHandler();
    private BlockPickHandler BlockPickHandler = new BlockPickHandler();
    private BlockUseHandler BlockUseHandler = new BlockUseHandler();
    private VocalizeHandler VocalizeHandler = new VocalizeHandler();

    private bool displayWorldInfoState;


    public void Init()
    {

    }
    
    
    public void PostInit()
    {
        BlockBreakHandler.PostInit();
        BlockPickHandler.PostInit();
        BlockUseHandler.PostInit();
        VocalizeHandler.PostInit();
    }


    /// <summary>
    /// Both factories call OnCreate before returning but do not add the player to a world.
    /// AddPlayer does that.
    /// </summary>
    public EntityPlayer CreateClientPlayer(World world, Guid? playerId)
    {
        var player = new EntityPlayerClient(world, Game.Instance.InputManager.Controller, playerId);
        player.OnCreate();
        return player;
    }

    public EntityPlayer CreateNetorkPlayer(World world, Guid playerId)
    {
        var player = new EntityPlayer(world, new NetworkedController(), playerId);
        player.OnCreate();
        return player;
    }

    public void AddPlayer(World world, EntityPlayer entityPlayer)
    {
        world.AddEntity(entityPlayer);
    }

    public void Interact(EntityPlayer player, Vector2 aimPos, ActionMode mode)
    {
        if (player.ShouldUpdateServer)
        {
            SendInteractMessage(player, aimPos, mode);
        }
        player.CarryHandler.Interact(aimPos, mode);
    }

    private void SendInteractMessage(EntityPlayer player, Vector2 aimPos, ActionMode mode)
    {
        ItemStack itemStack = player.CarryHandler.Holding;
        // A message is sent only for the client's own player while running as client, and never
        // for items marked ClientUseOnly. The held stack travels as uncompressed NBT.
        if (player.IsClientPlayer && Game.Instance.IsClient && !itemStack.ClientUseOnly)
        {
            Game.Instance.MultiplayerClient.SendMessage(new PlayerInteractMessage
            {
                PlayerId = Game.Instance.MultiplayerClient.PlayerId,
                XPos = aimPos.x,
                YPos = aimPos.y,
                HoldingItemNBT = NBTHelper.Serialize(itemStack.Write(new NBTCompound()), NBTCompressionType.none),
                Mode = mode
            });
        }
    }

    public void BreakBlock(World world, EntityPlayer player, ItemStack holding, BlockPos blockPos)
    {
        BlockBreakHandler.BreakBlock(world, player, holding, blockPos);
    }

    public ItemStack PickBlock(World world, EntityPlayer player, Vector2Int pos)
    {
        return this.BlockPickHandler.PickBlock(world, player, pos);
    }

    public bool UseBlock(World world, EntityPlayer player, Vector2 aimPos )
    { 
        return BlockUseHandler.UseBlock(world, player, aimPos);
    }

    public bool Vocalize(World world, EntityPlayer player)
    { 
        return VocalizeHandler.Vocalize(world, player);
    }

    public void DisplayWorldInfo(bool displayWorldInfo)
    {
        // The scene is walked only when the state changes. Passing true to GetComponentsInChildren
        // includes inactive name texts, so hidden ones are updated too.
        if (displayWorldInfoState != displayWorldInfo)
        {
            displayWorldInfoState = displayWorldInfo;
            NameText[] texts = Game.Instance.PlayersOrg.GetComponentsInChildren<NameText>(true);
            foreach (NameText text in texts)
            {
                text.Display = displayWorldInfo;
            }
        }
    }
}

/*
 * Holds one ITram at index SlotNum of a SlotContainer, with predicates deciding what it accepts
 * and whether its contents may be removed. Setting Tram runs OnTramSet, reports the index to the
 * container and then sends the change over the network. SilentSetTram performs the first two steps
 * without sending. ExtractTram and InjectTram are the drag-and-drop entry points: they are guarded
 * by Removable and Accepts and followed by hooks that subclasses override.
 */
using System;
using Assets.Scripts.Network.Messages;
using static NBTHelper;
using static NBTCompressionType;

public class Slot
{
    public SlotContainer Container;
    public ITram EmptyType;
    
    public int SlotNum {get; private set;}
    
    public Predicate<ITram> AcceptsType {get; set;}
    public Predicate<ITram> Accepts {get; set;}
    public Predicate<ITram> Removable {get; set;}

    protected ITram tram;

    public Slot ( SlotContainer container, int slotNum )
    {
        Container = container;
        SlotNum = slotNum;
        // By default the slot accepts anything while it holds null. Accepts starts as the same
        // predicate, and subclasses may replace either one.
        AcceptsType = t => Tram == null;
        Accepts = AcceptsType;
        Removable = t => true;
        // EmptyType is still null during this constructor, so a base slot starts holding null.
        // Subclasses set EmptyType first and then assign tram again.
        tram = EmptyType;
    }

    public virtual ITram Tram
    {
        get => tram;
        set
        {
            ITram oldTram = tram;
            tram = value;
            // The previous value is passed so overrides can react to what was replaced.
            OnTramSet ( oldTram );

            SlotAltered ();
            SendNetworkUpdate();
        }
    }

    protected void SlotAltered ()
    {
        Container.SlotAltered(SlotNum);
    }

    public void SendNetworkUpdate ()
    {
        // A client sends only while connected, and only for a container owned by the local player.
        // The payload is the tram's NBT serialised with compression type none, or an empty array
        // for null. The index is cast to byte, so slot numbers above 255 wrap.
        if (Game.Instance.IsClient && Game.Instance.MultiplayerClient.IsConnected )
        {
            if (Container.ContainerOwner != null && Container.ContainerOwner ==
                Game.Instance.Player.UUID)
            {
                // Send update slot message to the server
                Game.Instance.MultiplayerClient.SendMessage ( new UpdateSlotMessage ()
                {
                    EntityId = Container.ContainerOwner.Value,
                    ContainerId = Container.ContainerId,
                    Index = (byte) SlotNum,
                    Slot = Tram != null ? Serialize ( Tram.ToNBT (), none ) : new byte[0]
                } );
            }
        }

        // A server broadcasts to every player. An ownerless container sends the default value of
        // the owner id type.
        if ( Game.Instance.IsServer )
        {
            // Send update slot message to all players
            Assets.Scripts.Network.Server.Server.Instance.SendToAll
            (
                new UpdateSlotMessage ()
                {
                    EntityId = Container.ContainerOwner.GetValueOrDefault (),
                    ContainerId = Container.ContainerId,
                    Index = (byte) SlotNum,
                    Slot = Tram != null ? Serialize ( Tram.ToNBT (), none ) : new byte[0]
                }
            );
        }
    }

    public void SilentSetTram ( ITram newTram )
    {
        ITram oldTram = tram;
        tram = newTram;
        OnTramSet ( oldTram );

        SlotAltered ();
    }

    /// <summary>
    /// Both null and the slot's EmptyType count as empty.
    /// </summary>
    public bool Empty => Tram == null || Tram == EmptyType;

    public virtual void OnTramSet ( ITram oldTram )
    {
    }

    public bool IsRemovable ()
    {
        return Removable ( Tram );
    }

    public virtual ITram ExtractTram ( TramDragEvent dragEvent )
    {
        if ( Removable ( Tram ) )
        {
            ITram retn = Tram;
            // Clearing goes through the Tram setter, so the container and network see the removal.
            Tram = EmptyType;
            OnTramExtracted ();
            return retn;
        }

        return null;
    }

    public virtual void OnTramExtracted ()
    {
    }

    public virtual InjectResult InjectTram ( ITram tram, TramDragEvent dragEvent )
    {
        if ( Accepts ( tram ) )
        {
            Tram = tram;
            OnTramInjected ();
            return InjectResult.OK;
        }

        return InjectResult.FAIL;
    }

    public virtual void OnTramInjected ()
    {
    }
}

/*
 * Plays the sound of an ItemNoiser in the first slot of the player's equip container and reports
 * whether it did.
 */
using UnityEngine;

public class VocalizeHandler
{
  const string EQUIP_CONTAINER = "equip";

	public void PostInit()
	{
	}

	public bool Vocalize(World world, EntityPlayer player)
	{
		var slot = player.ProvideContainer(EQUIP_CONTAINER)[0];
	  if(!slot.Empty && slot.Tram is ItemStack stack && stack.Item is ItemNoiser noiser) 
		{ 
			noiser.PlaySound(player);
			return true;
		}
    return false;
	}
}

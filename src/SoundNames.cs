/// <summary>
/// String keys for sounds: footstep, hit and break names per material, mirroring BlockSound's
/// members, then item, eating, door, box and background-music names. Several keys share a value and
/// so resolve to the same sound name: FOOTSTEPMETALBOX equals FOOTSTEPMETAL, FOOTSTEPWOODBOX and
/// FOOTSTEPPLANT equal FOOTSTEPWOOD, HITGRAVEL equals HIT, HITGRASS equals HITGROUND, BREAKGRAVEL
/// equals BREAK, and BREAKGRASS is the same string as HITGRASS. Because these are const fields,
/// each caller compiles in the string itself, so changing a value needs callers rebuilt.
/// </summary>
public static class SoundNames
{
	public const string JUMP = "jump";
	public const string JUMPLAND = "jumpLand";

	public const string FOOTSTEP = "footstep";
	public const string FOOTSTEPGROUND = "footstepGround";
	public const string FOOTSTEPGRAVEL = "footstepGravel";
	public const string FOOTSTEPMETAL = "footstepMetal";
	public const string FOOTSTEPMETALBOX = "footstepMetal";
	public const string FOOTSTEPGLASS = "footstepGlass";
	public const string FOOTSTEPGRASS = "footstepGrass";
	public const string FOOTSTEPSAND = "footstepSand";
	public const string FOOTSTEPSLIME = "footstepSlime";
	public const string FOOTSTEPSNOW = "footstepSnow";
	public const string FOOTSTEPSTONE = "footstepStone";
	public const string FOOTSTEPWOOD = "footstepWood";
	public const string FOOTSTEPWOODBOX = "footstepWood";
	public const string FOOTSTEPPLANT = "footstepWood";

	public const string HIT = "pickAxe";
	public const string HITGROUND = "phy_hitDirt";
	public const string HITGRAVEL = "pickAxe";
	public const string HITMETAL = "phy_hitMetal";
	public const string HITMETALBOX = "phy_hitMetal";
	public const string HITSAND = "phy_hitSand";
	public const string HITGLASS = "phy_hitGlass";
	public const string HITGRASS = "phy_hitDirt";
	public const string HITSNOW = "phy_hitSnow";
	public const string HITSLIME = "phy_hitSlime";
	public const string HITSTONE = "phy_hitStone";
	public const string HITWOOD = "phy_hitWood";
	public const string HITWOODBOX = "phy_hitWood";
	public const string HITPLANT = "phy_hitPlant";

	public const string BREAK = "blockBreak";
	public const string BREAKGROUND = "phy_breakDirt";
	public const string BREAKGRAVEL = "blockBreak";
	public const string BREAKMETAL = "phy_breakMetal";
	public const string BREAKMETALBOX = "phy_breakMetalBox";
	public const string BREAKGLASS = "phy_breakGlass";
	public const string BREAKGRASS = "phy_hitDirt";
	public const string BREAKSAND = "phy_breakSand";
	public const string BREAKSLIME = "phy_breakSlime";
	public const string BREAKSNOW = "phy_breakSnow";
	public const string BREAKSTONE = "phy_breakStone";
	public const string BREAKWOOD = "phy_breakWood";
	public const string BREAKWOODBOX = "phy_breakWoodBox";
	public const string BREAKPLANT = "phy_breakPlant";

	public const string ITEMGET = "itemGet";
	public const string ITEMPLACE = "itemPlace";
	public const string ITEMSWITCH = "itemSwitch";

	public const string ITM_GRANDCLOCK = "itm_grandClock";
	public const string ITM_DRILL_ACTIVE = "itm_drill_active";
	public const string ITM_DRILL_STONE = "itm_drill_stone";

	public const string ITM_EAT_SNACK = "itm_snack";
	public const string ITM_EAT_FRUIT = "itm_fruit";

	public const string DOOROPEN = "doorOpen";
	public const string DOORCLOSE = "doorClose";

	public const string BOXWOODOPEN = "itm_box_woodOpen";
	public const string BOXWOODCLOSE = "itm_box_woodClose";

	public const string BGM = "bgm";
}

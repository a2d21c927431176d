/*
 * Shows a block-breaking animation centred on a block, keeps the break progress on the model, and
 * marks itself dead after a fixed number of ticks. It is not saveable.
 */
using Assets.Scripts.Entity;
using UnityEngine;

/// <summary> Entity for block dissapearability animations. </summary>
[Register("blockbreak")]
public class EntityBlockBreak : EntityBase
{
	//jsontype:custom
	private const string MODELNAME = "blockbreak";
	private BlockPos pos;

	public EntityBlockBreak (World world) : base (world)
	{
	}

	public override string ModelName
	{
		get
		{
			return MODELNAME;
		}
	}

	public ModelEntityBlockBreak BlockBreakModel
	{
		get { return (ModelEntityBlockBreak)Model; }
	}

	public override bool Saveable { get { return false; } }

	public BlockPos WorkBlockPos
	{
		get { return pos; }
		set
		{
			pos = value;
			// Centres the entity on the block, so block (3, 7) gives position (3.5, 7.5).
			Position = new Vector2(pos.X+ 0.5f, pos.Y+ 0.5f);
		}

	}

	public float Progress
	{
		get { return BlockBreakModel.breakProgress; }
		set { BlockBreakModel.breakProgress = value; }
	}

	public override Vector2 Position
	{
		get
		{
			// Position lives on the model instead of in the base position state, so it needs the
			// model that OnCreate sets up.
			return Model.Position;
		}
		set
		{
			Model.Position = value;
		}
	}

	public override void Tick()
	{
		base.Tick();

		// The counter passes 200 on the 201st tick, and the entity is marked dead at that point.
		if (TicksExisted > 200)
			Alive = false;
	}

	public override void Read(NBTCompound nbt)
	{
		base.Read(nbt);
		NBTList wp = nbt.List("worldblockpos", NBTType.Float);
		WorkBlockPos = new BlockPos(wp.Float(0), wp.Float(1));
		float prog = nbt.Float("progress");
		Progress = prog;
	}

	public override NBTCompound Write(NBTCompound nbt)
	{
		nbt = base.Write(nbt);
		nbt["progress"] = new NBTFloat(Progress);
		nbt["worldblockpos"] = new NBTList { new NBTFloat(pos.X), new NBTFloat(pos.Y) };
		return nbt;
	}
}

/// <summary>
/// Describes one item use: the stack, the action mode, a cooldown, a tick counter advanced by Tick,
/// a result, and a state that starts as Success. Four shared static sessions built from
/// ItemUseSessionStatic stand for common outcomes, each with an empty stack and no mode.
/// </summary>
public class ItemUseSession
{
    public ActionMode Mode;
    public ItemStack Stack;
    private ItemStack result;
    public enum SessionState
    {
        Failure,
        Success,
        Using
    }

    public SessionState State = SessionState.Success;

    public static BlockPos GetBlockPos(UnityEngine.Vector2 aimPos, ActionMode mode)
    {
        // Primary targets the foreground layer, and every other mode targets the background.
        return new BlockPos(aimPos, mode == ActionMode.Primary ? BlockLayer.FG : BlockLayer.BG);
    }

    public virtual ItemStack Result { get => result;
        set => result = value;
    }

    public int Cooldown { get; }

    public ItemUseSession(ItemStack stack, ActionMode mode, int cooldown= 4)
    {
        this.Stack = stack;
        this.Mode = mode;
        this.Cooldown = cooldown;
    }        

    public void Tick()
    {
        UseTicks++;
    }
    
    public int UseTicks { get; private set; }
    
    public static ItemUseSession OK = new ItemUseSessionStatic();
    public static ItemUseSession OKFAST = new ItemUseSessionStatic(0);
    public static ItemUseSession FAIL = new ItemUseSessionStatic(0){State = SessionState.Failure};
    public static ItemUseSession USING = new ItemUseSessionStatic(0){State = SessionState.Using};
    
    public class ItemUseSessionStatic : ItemUseSession
    {
        public ItemUseSessionStatic(int cooldown = 4) : base(Items.EMPTY, ActionMode.None, cooldown)
        {
        }

        /// <summary>
        /// Reads always return Items.EMPTY, so the shared instances never carry a result.
        /// </summary>
        public override ItemStack Result { 
            get => Items.EMPTY; 
            set => value = null;
        }
    }

}

/*
 * Named placeholder that forwards Get to a target module set later, returning 0 until one is set.
 * LinkChild on an enclosing tree finds it by name and assigns the target.
 */
namespace AccidentalNoise
{
    public class Link : NoiseBase
    {
        public NoiseBase Target { set; get; }

        public void SetTarget(NoiseBase target)
        {
            Target = target;
        }

        public Link(string name)
        {
            Name = name;
        }

        public Link(NBTCompound compound)
            : base(compound)
        {
        }

        public Link(string name, NoiseBase target)
            : this(name)
        {
            this.Target = target;
        }

        /// <summary>
        /// Seeding is forwarded to the target explicitly because GetChildren hides it; the
        /// incrementing SetSeed overload is not overridden and does not reach the target.
        /// </summary>
        public override void SetSeed(uint seed)
        {
            base.SetSeed(seed);
            Target?.SetSeed(seed);
        }

        public override double Get(double x, double y)
        {
            return Target?.Get(x, y) ?? 0;
        }

        /// <summary>
        /// Returning no children keeps FindByName and the default seeding from walking into the
        /// target, even if the target loops back to an ancestor.
        /// </summary>
        public override NoiseBase[] GetChildren()
        {
            return new NoiseBase[0];
        }
    }
}

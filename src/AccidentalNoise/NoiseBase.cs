/*
 * Abstract root of a tree of noise modules. Get evaluates a module at a 2D point, and GetChildren
 * exposes its sub-modules, which drive recursive seeding, depth-first search by name, and Link
 * resolution. Serialization writes a name and a lowercase type string into an NBT compound, and
 * loading passes that type string to NoiseLib.Build, so nested modules round-trip through the
 * protected SetNBT and GetNBT helpers.
 */
using System;

namespace AccidentalNoise
{
    public abstract class NoiseBase
    {
        /// <summary>
        /// Fractal weight tables fill this many rows, so it is the upper bound on usable octave
        /// counts.
        /// </summary>
        public const int MAX_SOURCES = 20;

        private const string TYPE = "type";
        private const string NAME = "name";

        public static double Clamp(double v, double l, double h)
        {
            if (v < l) return l;
            if (v > h) return h;
            return v;
        }

        public static double Quintic_Blend(double f)
        {
            // Computes 6f^5 − 15f^4 + 10f^3, which maps 0 to 0, 0.5 to 0.5 and 1 to 1, with zero
            // slope at both ends.
            return f * f * f * (f * (f * 6.0 - 15.0) + 10.0);
        }

        public static double Lerp(double f, double a, double b)
        {
            return a + f * (b - a);
        }

        public static double Bias(double b, double t)
        {
            // Raises t to the power log(b)/log(0.5), so b = 0.5 returns t unchanged, Bias(b, 0.5)
            // equals b, and b = 0.25 gives t².
            return Math.Pow(t, Math.Log(b) / Math.Log(0.5));
        }

        public static double Gain(double g, double t)
        {
            // Each half of 0..1 is remapped with Bias on a doubled input, one half mirrored, so
            // the curve always passes through 0.5 at t = 0.5. For g = 0.5 the exponent is 1 and t
            // is returned unchanged.
            if (t < 0.5)
                return Bias(1.0 - g, 2.0 * t) / 2.0;
            return 1.0 - Bias(1.0 - g, 2.0 - 2.0 * t) / 2.0;
        }

        public abstract double Get(double x, double y);

        public abstract NoiseBase[] GetChildren();

        protected NoiseBase()
        {
        }

        protected NoiseBase(NBTCompound compound)
        {
            // A compound without a name gives an empty name rather than null.
            Name = compound.TryGetValue(NAME, out NBTString v) ? v.Value : "";
        }

        public double Get(UnityEngine.Vector2 pos)
        {
            return Get(pos.x, pos.y);
        }

        public uint Seed { set; get; }

        /// <summary>
        /// Every descendant reached through GetChildren gets the same seed.
        /// </summary>
        public virtual void SetSeed(uint seed)
        {
            Seed = seed;
            foreach (var child in GetChildren())
            {
                child.SetSeed(seed);
            }
        }

        /// <summary>
        /// With increment set, the children get seed, seed+1, and so on in GetChildren order, and
        /// each passes its value down the same way, so a parent seeded 5 gives its two children 5
        /// and 6. Without increment, only this node's Seed changes.
        /// </summary>
        public virtual void SetSeed(uint seed, bool increment)
        {
            Seed = seed;

            if (increment)
            {
                foreach (var child in GetChildren())
                {
                    child.SetSeed(seed, true);
                    seed++;
                }
            }
        }

        public string Name { set; get; }

        public NoiseBase FindByName(string name)
        {
            return FindByName<NoiseBase>(name);
        }

        /// <summary>
        /// Depth-first and pre-order: the first node whose name matches and whose type is T wins. A
        /// name match of the wrong type keeps searching its children, and no match returns null.
        /// </summary>
        public T FindByName<T>(string name) where T : NoiseBase
        {
            if (string.Equals(Name, name) && this is T)
            {
                return (T)this;
            }

            foreach (var child in GetChildren())
            {
                var find = child.FindByName<T>(name);
                if (find != null)
                {
                    return find;
                }
            }

            return default;
        }

        public void LinkChild(string name, NoiseBase target)
        {
            // Only the first matching Link gets the target; if no Link has that name, nothing
            // happens.
            FindByName<Link>(name)?.SetTarget(target);
        }

        public virtual NBTCompound WriteNBTCompound(NBTCompound compound)
        {
            // An empty or null name is omitted, which the loading constructor reads back as an
            // empty name.
            if (!string.IsNullOrEmpty(Name))
            {
                compound.String(NAME, Name);
            }

            compound.String(TYPE, GetModuleName());

            return compound;
        }

        public string GetModuleName()
        {
            // The type string is the class name in lowercase, for example "fractalfbm" for
            // FractalFBM; renaming a class changes what saved compounds hold.
            return GetType().Name.ToLower();
        }

        public static NoiseBase LoadFromNBTCompound(NBTCompound compound)
        {
            // The stored type string selects which module to build, and the same compound is
            // passed on so that module's constructor can read its own fields.
            return NoiseLib.Build(compound.String(TYPE), compound);
        }

        protected void SetNBT(NBTCompound nbtCompound, NoiseBase module, string name)
        {
            // Each child module is written into a sub-compound under the given key, which GetNBT
            // reads back with the same key.
            module.WriteNBTCompound(nbtCompound.Compound(name));
        }

        protected NoiseBase GetNBT(NBTCompound nbtCompound, string name)
        {
            return LoadFromNBTCompound(nbtCompound.Compound(name));
        }

        protected T GetNBT<T>(NBTCompound nbtCompound, string name) where T : NoiseBase
        {
            // The cast throws InvalidCastException when the stored type does not derive from T.
            return (T)GetNBT(nbtCompound, name);
        }
    }
}

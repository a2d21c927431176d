/*
 * Builds noise modules from serialized compound tags by type name, and supplies composite modules
 * that sample other modules. A static registry maps lowercased type names to constructor
 * delegates. Init must run before Build, because Build reads the factory field that Init creates.
 * The combine modules weight their source modules by values a region gradient returns at x. The
 * difference modules subtract a source sampled at a shifted point from the same source sampled at
 * the original point.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AccidentalNoise {

    public static class NoiseLib {

        public class NoiseModuleFactory {
            /// <summary>
            /// Keys are stored lowercased, so lookups ignore case, and registering a name again
            /// replaces the earlier design.
            /// </summary>
            Dictionary<string, Func<NBTCompound, NoiseBase>> designs = new Dictionary<string, Func<NBTCompound, NoiseBase>>();

            public void Register(string name, Func<NBTCompound, NoiseBase> design) {
                designs[name.ToLower()] = design;
            }
            public NoiseBase BuildModule(string type, NBTCompound tag) {
                Func<NBTCompound, NoiseBase> design;
                // An unregistered type name yields a constant-zero module instead of throwing, so
                // the caller gets flat output with no error.
                if (!designs.TryGetValue(type.ToLower(), out design)) {
                    return new Const(0);
                }
                return design(tag);
            }
        }
        public static NoiseModuleFactory factory;

        static bool initialized;
        /// <summary>
        /// The flag makes later calls keep the existing factory, along with any designs registered
        /// on it since. Each key is the module's class name from typeof(...).Name, which Register
        /// then lowercases.
        /// </summary>
        public static void Init() {
            if (!initialized) {
                factory = new NoiseModuleFactory();
                factory.Register(typeof(Bias).Name, delegate (NBTCompound nbt) { return new Bias(nbt); });
                factory.Register(typeof(Clamp).Name, delegate (NBTCompound nbt) { return new Clamp(nbt); });
                factory.Register(typeof(Add).Name, delegate (NBTCompound nbt) { return new Add(nbt); });
                factory.Register(typeof(Mul).Name, delegate (NBTCompound nbt) { return new Mul(nbt); });
                factory.Register(typeof(Div).Name, delegate (NBTCompound nbt) { return new Div(nbt); });
                factory.Register(typeof(Min).Name, delegate (NBTCompound nbt) { return new Min(nbt); });
                factory.Register(typeof(Max).Name, delegate (NBTCompound nbt) { return new Max(nbt); });
                factory.Register(typeof(Avg).Name, delegate (NBTCompound nbt) { return new Avg(nbt); });
                factory.Register(typeof(Const).Name, delegate (NBTCompound nbt) { return new Const(nbt); });
                factory.Register(typeof(FractalFBM).Name, delegate (NBTCompound nbt) { return new FractalFBM(nbt); });
                factory.Register(typeof(FractalBillow).Name, delegate (NBTCompound nbt) { return new FractalBillow(nbt); });
                factory.Register(typeof(FractalMulti).Name, delegate (NBTCompound nbt) { return new FractalMulti(nbt); });
                factory.Register(typeof(FractalRidgedMulti).Name, delegate (NBTCompound nbt) { return new FractalRidgedMulti(nbt); });
                factory.Register(typeof(FractalHybridMulti).Name, delegate (NBTCompound nbt) { return new FractalHybridMulti(nbt); });
                factory.Register(typeof(Gradient).Name, delegate (NBTCompound nbt) { return new Gradient(nbt); });
                factory.Register(typeof(Lerp).Name, delegate (NBTCompound nbt) { return new Lerp(nbt); });
                factory.Register(typeof(ScaleDomain).Name, delegate (NBTCompound nbt) { return new ScaleDomain(nbt); });
                factory.Register(typeof(ScaleOffset).Name, delegate (NBTCompound nbt) { return new ScaleOffset(nbt); });
                factory.Register(typeof(Select).Name, delegate (NBTCompound nbt) { return new Select(nbt); });
                factory.Register(typeof(Sphere).Name, delegate (NBTCompound nbt) { return new Sphere(nbt); });
                factory.Register(typeof(TranslateDomain).Name, delegate (NBTCompound nbt) { return new TranslateDomain(nbt); });

                initialized = true;
            }
        }

        public static NoiseBase Build(string type, NBTCompound compound) {
            // If Init has not run, factory is still null and this call throws
            // NullReferenceException.
            return factory.BuildModule(type, compound);
        }
    }

    /// <summary>
    /// Blends named source modules with weights that depend only on x, since the gradient is
    /// queried with x alone.
    /// </summary>
    public class CombineDictFromBiomeGradient : NoiseBase {

        Dictionary<string, NoiseBase> src;
        RegionGradient regionGradient;

        public CombineDictFromBiomeGradient(Dictionary<string, NoiseBase> src, RegionGradient regionGradient) {
            this.src = src;
            this.regionGradient = regionGradient;
        }

        public override double Get(double x, double y) {
            // Each weighted tag names a key in src, and a name missing from the dictionary throws
            // KeyNotFoundException. The result is a weighted sum: weights 0.25 and 0.75 on sources
            // giving 4 and 8 produce 1 + 6 = 7.
            var v = regionGradient.GetValues(x);
            double val = 0;
            foreach (var tag in v.weightedTags) {
                val += src[tag.name].Get(x, y) * tag.weight;
            }
            return val;
        }

        public override NoiseBase[] GetChildren() {
            // Returns the dictionary's values in its enumeration order.
            return src.Values.ToArray();
        }


    }



    public class CombineFromRegionGradient : NoiseBase {

        NoiseBase[] src;
        RegionGradient regionGradient;

        public CombineFromRegionGradient(NoiseBase[] src, RegionGradient regionGradient) {
            this.src = src;
            this.regionGradient = regionGradient;
        }

        public override double Get(double x, double y) {
            // Computes the same weighted sum as the dictionary version, but each tag's GetInt
            // value indexes the src array instead of naming a key. An index outside the array
            // throws IndexOutOfRangeException.
            var v = regionGradient.GetValuesAsRegion(x);
            double val = 0;
            foreach (var tag in v.weightedTags) {
                val += src[tag.GetInt()].Get(x, y) * tag.weight;
            }
            return val;
        }
        public override NoiseBase[] GetChildren() {
            return src;
        }

    }

    public class NoiseDX : NoiseBase {

        NoiseBase src;
        NoiseBase offset;
        /// <summary>
        /// With no offset given, the step defaults to a constant 1.
        /// </summary>
        public NoiseDX(NoiseBase src) : this(src, new Const(1)) {

        }
        public NoiseDX(NoiseBase src, double offset) : this(src, new Const(offset)) {

        }
        public NoiseDX(NoiseBase src, NoiseBase offset) {
            this.src = src;
            this.offset = offset;
        }

        /// <summary>
        /// Computes a backward difference along x. With src(x) = x² and an offset of 1 at x = 3, it
        /// returns 9 − 4 = 5. The offset is itself sampled at (x, y), so the step can vary across
        /// space.
        /// </summary>
        public override double Get(double x, double y) {
            double c = src.Get(x, y);
            double offset = this.offset.Get(x, y);
            return c - src.Get(x - offset, y);
        }

        public override NoiseBase[] GetChildren() {
            return new NoiseBase[0];
        }

    }
    public class NoiseDXY : NoiseBase {

        NoiseBase src;
        NoiseBase offsetX;
        NoiseBase offsetY;
        public NoiseDXY(NoiseBase src) : this(src, new Const(1), new Const(1)) {

        }
        public NoiseDXY(NoiseBase src, double offsetX, double offsetY) : this(src, new Const(offsetX), new Const(offsetY)) {

        }
        public NoiseDXY(NoiseBase src, NoiseBase offsetX, NoiseBase offsetY) {
            this.src = src;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
        }

        /// <summary>
        /// Computes the same difference along a step in both axes. With src = x + y and offsets 1
        /// and 2, it gives (x + y) − (x − 1 + y − 2) = 3 everywhere.
        /// </summary>
        public override double Get(double x, double y) {
            double c = src.Get(x, y);
            double offx = offsetX.Get(x,y);
            double offy = offsetY.Get(x, y);

            return c - src.Get(x - offx, y - offy);
        }

        public override NoiseBase[] GetChildren() {
            return new NoiseBase[0];
        }

    }
}

namespace AccidentalNoise
{
    /// <summary>
    /// Base of the fractals: one basis function per octave, sampled at Frequency. Subclasses fill
    /// m_exparray and m_correct from m_H, m_gain, m_offset and Lacunarity, and sum the octaves in
    /// FractalGet.
    /// </summary>
    public abstract class Fractal : NoiseBase
    {
        private const string BASIS = "basis";
        private const string INTERP = "interp";
        private const string OCTAVES = "octaves";
        private const string FREQUENCY = "frequency";

        protected double[] m_exparray = new double[MAX_SOURCES];
        protected double[,] m_correct = new double[MAX_SOURCES, 2];

        protected double m_H = 1.0;
        protected double m_gain = 0.0;
        protected double m_offset = 0.0;

        protected BasisFunction[] basisFunctions = new BasisFunction[MAX_SOURCES];

        private BasisTypes basisType;
        private InterpTypes interpType;
        private int octaves;

        protected double Lacunarity { get; set; } = 2.0;

        /// <summary>
        /// Clamped to 1..MAX_SOURCES, since the weight tables hold MAX_SOURCES rows and the
        /// subclasses read row Octaves-1.
        /// </summary>
        public int Octaves
        {
            get { return octaves; }
            set { octaves = value < 1 ? 1 : value > MAX_SOURCES ? MAX_SOURCES : value; }
        }

        public double Frequency { get; set; }

        /// <summary>
        /// A null octaves or frequency takes the default of 8 octaves at frequency 1.
        /// </summary>
        protected Fractal(BasisTypes basisType, InterpTypes interpType, int? octaves, double? frequency)
        {
            Init(basisType, interpType, octaves ?? 8, frequency ?? 1.0);
        }

        protected Fractal(NBTCompound compound)
            : base(compound)
        {
            Init((BasisTypes)compound.Int(BASIS), (InterpTypes)compound.Int(INTERP),
                compound.Int(OCTAVES), compound.Double(FREQUENCY));
        }

        private void Init(BasisTypes basisType, InterpTypes interpType, int octaves, double frequency)
        {
            this.basisType = basisType;
            this.interpType = interpType;
            Octaves = octaves;
            Frequency = frequency;

            for (var i = 0; i < MAX_SOURCES; i++)
            {
                basisFunctions[i] = new BasisFunction(basisType, interpType);
            }

            SetSeed(Seed);
        }

        public abstract double FractalGet(double x, double y);

        /// <summary>
        /// Returns FractalGet unclamped, so the range depends on the subclass.
        /// </summary>
        public override double Get(double x, double y)
        {
            return FractalGet(x * Frequency, y * Frequency);
        }

        /// <summary>
        /// Octave i gets seed + i, so the octaves differ from each other.
        /// </summary>
        public override void SetSeed(uint seed)
        {
            Seed = seed;
            for (var i = 0; i < MAX_SOURCES; i++)
            {
                basisFunctions[i].SetSeed(seed + (uint)i);
            }
        }

        public override void SetSeed(uint seed, bool increment)
        {
            SetSeed(seed);
        }

        public override NBTCompound WriteNBTCompound(NBTCompound compound)
        {
            base.WriteNBTCompound(compound);
            compound.Int(BASIS, (int)basisType);
            compound.Int(INTERP, (int)interpType);
            compound.Int(OCTAVES, Octaves);
            compound.Double(FREQUENCY, Frequency);
            return compound;
        }

        /// <summary>
        /// The basis functions are not modules, so the fractal has no children.
        /// </summary>
        public override NoiseBase[] GetChildren()
        {
            return new NoiseBase[0];
        }
    }
}

using System.Runtime.InteropServices;

/// <summary>
/// Handles float shenanigans
/// </summary>
public static class FloatManip
{
    /// <summary>
    /// This is one NaN bit pattern among many. IsNaN is true only for exactly this pattern, so NaNs
    /// with any other payload or sign return false.
    /// </summary>
    private const uint fNAN = 0xFFFFFFFF;

    private const uint fPosZero = 0;
    /// <summary>
    /// Comparing bits tells -0 from +0. The == operator treats them as equal.
    /// </summary>
    private const uint fNegZero = 0x80000000;

    /// <summary>
    /// The infinities have every exponent bit set and a zero mantissa. Only the sign bit separates
    /// these two patterns.
    /// </summary>
    private const uint fPosInf = 0x7F800000;
    private const uint fNegInf = 0xFF800000;
    
    /// <summary>
    /// Check for _specific NaN_ by getting binary values and comparing them.
    /// </summary>
    public static bool IsNaN(this float f) => new FloatUnion { value = f }.binary == fNAN;
    
    /// <summary>
    /// Check for _specific positive zero_ by getting binary values and comparing them.
    /// </summary>
    public static bool IsPosZero(this float f) => new FloatUnion { value = f }.binary == fPosZero;
    
    /// <summary>
    /// Check for _specific negative zero_ by getting binary values and comparing them.
    /// </summary>
    public static bool IsNegZero(this float f) => new FloatUnion { value = f }.binary == fNegZero;
    
    /// <summary>
    /// Check for _specific positive infinity_ by getting binary values and comparing them.
    /// </summary>
    public static bool IsPosInf(this float f) => new FloatUnion { value = f }.binary == fPosInf;
    
    /// <summary>
    /// Check for _specific negative infinity_ by getting binary values and comparing them.
    /// </summary>
    public static bool IsNegInf(this float f) => new FloatUnion { value = f }.binary == fNegInf;
    
    /// <summary>
    /// The singular NaN
    /// </summary>
    public static float NaN => new FloatUnion { binary = fNAN }.value;
    
    /// <summary>
    /// The singular positive zero
    /// </summary>
    public static float PosZero => new FloatUnion { binary = fPosZero }.value;
    
    /// <summary>
    /// The singular negative zero
    /// </summary>
    public static float NegZero => new FloatUnion { binary = fNegZero }.value;
    
    /// <summary>
    /// The singular positive infinity
    /// </summary>
    public static float PosInf => new FloatUnion { binary = fPosInf }.value;
    
    /// <summary>
    /// The singular negative infinity
    /// </summary>
    public static float NegInf => new FloatUnion { binary = fNegInf }.value;

    /// <summary>
    /// FILL THE UNION
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    private struct FloatUnion
    {
        /// <summary>
        /// Both fields share the same four bytes. Writing one and reading the other reinterprets
        /// the bits with no numeric conversion.
        /// </summary>
        [FieldOffset(0)]
        public float value;
        [FieldOffset(0)]
        public uint binary;
    }
}

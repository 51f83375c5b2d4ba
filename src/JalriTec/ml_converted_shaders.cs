/*
 * Integer-backed option sets for bloom blending, HDR bloom, lens flare style and a basic or
 * complex tweak mode.
 */
namespace JalriTec
{
    public enum BloomScreenBlendMode : int
    {
        Screen = 0,
        Add = 1
    }
    public enum HDRBloomMode : int
    {
        /// <summary>
        /// Auto is zero, so a field that was never assigned holds Auto.
        /// </summary>
        Auto = 0,
        On = 1,
        Off = 2
    }
    public enum LensflareStyle34 : int
    {
        Ghosting = 0,
        Anamorphic = 1,
        Combined = 2
    }
    public enum TweakMode34 : int
    {
        Basic = 0,
        Complex = 1
    }
}

/*
 * Resolves named Unity layers to indices once, at type initialization, and combines them into
 * bitmasks. Static field initializers run in textual order, so each mask must stay below the index
 * fields it reads; if it were moved above them, it would see 0 and set bit 0 instead. Each mask is
 * a plain OR of bits, so adding a layer means adding one more 1 << index term.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class LayerMasks
{
	/// <summary>
	/// LayerMask.NameToLayer returns -1 for a name that has no layer, and C# keeps only the low
	/// five bits of an int shift count, so 1 &lt;&lt; -1 sets bit 31 in any mask that uses that
	/// index.
	/// </summary>
	public static int LayerIndex01 = LayerMask.NameToLayer(StringResolver.ResolveString(1518599026));

	public static int LayerIndex02 = LayerMask.NameToLayer(StringResolver.ResolveString(1518599017));

	public static int LayerIndex03 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598988));

	public static int LayerIndex04 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598971));

	public static int LayerIndex05 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598942));

	public static int LayerIndex06 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598924));

	public static int LayerIndex07 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598398));

	public static int LayerIndex08 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598380));

	public static int LayerIndex09 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598361));

	public static int LayerIndex10 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598325));

	public static int LayerIndex11 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598309));

	public static int LayerIndex12 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598295));

	public static int LayerIndex13 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598299));

	public static int LayerIndex14 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598287));

	public static int LayerIndex15 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598269));

	public static int LayerIndex16 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598248));

	public static int LayerIndex17 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598214));

	public static int LayerIndex18 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598200));

	public static int LayerIndex19 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598165));

	public static int LayerIndex20 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598147));

	public static int LayerIndex21 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598640));

	public static int LayerIndex22 = LayerMask.NameToLayer(StringResolver.ResolveString(1518598628));

	/// <summary>
	/// Each term sets the bit at its layer's index: with indices 11, 8 and 22 the mask is 2048 |
	/// 256 | 4194304 = 4196608.
	/// </summary>
	public static int LayerMask01 = 1 << LayerMasks.LayerIndex11 | 1 << LayerMasks.LayerIndex08 | 1 << LayerMasks.LayerIndex22;

	public static int LayerMask02 = 1 << LayerMasks.LayerIndex06 | 1 << LayerMasks.LayerIndex04 | 1 << LayerMasks.LayerIndex02;

	/// <summary>
	/// Holds the same three layers as LayerMask15; the order of the terms does not change the
	/// result.
	/// </summary>
	public static int LayerMask03 = 1 << LayerMasks.LayerIndex14 | 1 << LayerMasks.LayerIndex12 | 1 << LayerMasks.LayerIndex15;

	/// <summary>
	/// A subset of LayerMask03 and LayerMask15 that leaves out LayerIndex15.
	/// </summary>
	public static int LayerMask04 = 1 << LayerMasks.LayerIndex12 | 1 << LayerMasks.LayerIndex14;

	public static int LayerMask05 = 1 << LayerMasks.LayerIndex06 | 1 << LayerMasks.LayerIndex04 | 1 << LayerMasks.LayerIndex12 | 1 << LayerMasks.LayerIndex14 | 1 << LayerMasks.LayerIndex19 | 1 << LayerMasks.LayerIndex21;

	/// <summary>
	/// Shares the last four layers of LayerMask05 but takes LayerIndex02 in place of LayerIndex06
	/// and LayerIndex04.
	/// </summary>
	public static int LayerMask06 = 1 << LayerMasks.LayerIndex02 | 1 << LayerMasks.LayerIndex12 | 1 << LayerMasks.LayerIndex14 | 1 << LayerMasks.LayerIndex19 | 1 << LayerMasks.LayerIndex21;

	public static int LayerMask07 = 1 << LayerMasks.LayerIndex02;

	public static int LayerMask08 = 1 << LayerMasks.LayerIndex06;

	public static int LayerMask09 = 1 << LayerMasks.LayerIndex04 | 1 << LayerMasks.LayerIndex06;

	/// <summary>
	/// Equals LayerMask05 plus LayerIndex15.
	/// </summary>
	public static int LayerMask10 = 1 << LayerMasks.LayerIndex06 | 1 << LayerMasks.LayerIndex04 | 1 << LayerMasks.LayerIndex12 | 1 << LayerMasks.LayerIndex14 | 1 << LayerMasks.LayerIndex15 | 1 << LayerMasks.LayerIndex19 | 1 << LayerMasks.LayerIndex21;

	/// <summary>
	/// Equals LayerMask10 plus LayerIndex02, which is the same set as LayerMask12 written in
	/// another order.
	/// </summary>
	public static int LayerMask11 = 1 << LayerMasks.LayerIndex06 | 1 << LayerMasks.LayerIndex04 | 1 << LayerMasks.LayerIndex12 | 1 << LayerMasks.LayerIndex14 | 1 << LayerMasks.LayerIndex15 | 1 << LayerMasks.LayerIndex19 | 1 << LayerMasks.LayerIndex21 | 1 << LayerMasks.LayerIndex02;

	public static int LayerMask12 = 1 << LayerMasks.LayerIndex06 | 1 << LayerMasks.LayerIndex04 | 1 << LayerMasks.LayerIndex02 | 1 << LayerMasks.LayerIndex12 | 1 << LayerMasks.LayerIndex14 | 1 << LayerMasks.LayerIndex15 | 1 << LayerMasks.LayerIndex19 | 1 << LayerMasks.LayerIndex21;

	public static int LayerMask13 = 1 << LayerMasks.LayerIndex06 | 1 << LayerMasks.LayerIndex05 | 1 << LayerMasks.LayerIndex17 | 1 << LayerMasks.LayerIndex03 | 1 << LayerMasks.LayerIndex01 | 1 << LayerMasks.LayerIndex16 | 1 << LayerMasks.LayerIndex06 | 1 << LayerMasks.LayerIndex19 | 1 << LayerMasks.LayerIndex20 | 1 << LayerMasks.LayerIndex21;

	/// <summary>
	/// Equals LayerMask04 plus LayerIndex03, LayerIndex04 and LayerIndex06.
	/// </summary>
	public static int LayerMask14 = 1 << LayerMasks.LayerIndex06 | 1 << LayerMasks.LayerIndex04 | 1 << LayerMasks.LayerIndex03 | 1 << LayerMasks.LayerIndex12 | 1 << LayerMasks.LayerIndex14;

	public static int LayerMask15 = 1 << LayerMasks.LayerIndex14 | 1 << LayerMasks.LayerIndex12 | 1 << LayerMasks.LayerIndex15;
}

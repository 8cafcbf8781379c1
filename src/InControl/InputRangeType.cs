/*
 * Value ranges an input can span: none, bounded intervals, half-unbounded intervals or everything.
 */
namespace InControl
{
	// @cond nodoc
	public enum InputRangeType
	{
		None,
		MinusOneToOne,
		ZeroToOne,
		ZeroToMinusOne,
		ZeroToNegativeInfinity,
		ZeroToPositiveInfinity,
		Everything
	}
	// @endcond
}

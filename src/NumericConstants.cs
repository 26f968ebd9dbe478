/*
 * Holds integer compile-time constants grouped under one non-static class, with no methods or
 * state; callers read them as NumericConstants.Name, and the compiler copies each value into the
 * code that uses it.
 */
using UnityEngine;

public class NumericConstants
{
	/// <summary>
	/// SMALL equals ODD minus one, and ODD is one less than EVEN.
	/// </summary>
	public const int SMALL = 4;

	public const int BIG = 17;

	public const int ODD = 5;

	public const int EVEN = 6;

	/// <summary>
	/// Value01 through Value06 run 1 to 6 in order.
	/// </summary>
	public const int Value01 = 1;

	public const int Value02 = 2;

	public const int Value03 = 3;

	public const int Value04 = 4;

	public const int Value05 = 5;

	public const int Value06 = 6;

	/// <summary>
	/// Value07 through Value12 repeat 1 to 6.
	/// </summary>
	public const int Value07 = 1;

	public const int Value08 = 2;

	public const int Value09 = 3;

	public const int Value10 = 4;

	public const int Value11 = 5;

	public const int Value12 = 6;

	/// <summary>
	/// Value13 is zero, the smallest value in the class.
	/// </summary>
	public const int Value13 = 0;

	public const int Value14 = 4;

	public const int Value15 = 5;

	public const int Value16 = 6;

	public const int Value17 = 7;

	public const int Value18 = 8;

	public const int Value19 = 9;

	public const int Value20 = 10;

	public const int Value21 = 11;

	public const int Value22 = 12;

	public const int Value23 = 13;

	public const int Value24 = 14;

	public const int Value25 = 15;

	public const int Value26 = 16;

	public const int Value27 = 17;

	/// <summary>
	/// Value28 through Value32 repeat Value22 through Value26.
	/// </summary>
	public const int Value28 = 12;

	public const int Value29 = 13;

	public const int Value30 = 14;

	public const int Value31 = 15;

	public const int Value32 = 16;

	public const int Value33 = 23;

	public const int Value34 = 24;

	public const int Value35 = 25;

	public const int Value36 = 26;

	public const int Value37 = 34;

	public const int Value38 = 35;

	public const int Value39 = 36;

	public const int Value40 = 45;

	public const int Value41 = 46;

	public const int Value42 = 56;

	/// <summary>
	/// Value43 through Value48 again run 1 to 6.
	/// </summary>
	public const int Value43 = 1;

	public const int Value44 = 2;

	public const int Value45 = 3;

	public const int Value46 = 4;

	public const int Value47 = 5;

	public const int Value48 = 6;
}

/*
 * Integer helpers that count decimal digits and log a value, with or without a tag.
 */
using UnityEngine;

public static class XIntExtension {
    public static int		Length(this int thisInt) {
								int		value = thisInt;
								int		length = 0;

								// The sign is dropped, and because the do-while always runs once,
								// 0 has length 1. Example: -305 gives 3.
								if(value < 0) {
									value *= -1;
								}

								do {
									++length;
									value /= 10;
								} while(value > 0);

                                return length;
                            }

	public static void		Log(this int thisInt) {
								Debug.Log(thisInt);
							}

	public static void		Log(this int thisInt, string tag) {
								// Example: Log(5, "hp") prints "hp(5)".
								Debug.Log(tag + "(" + thisInt.ToString() + ")");
							}
}

/*
 * Converts Bounds into a Rect from its minimum x/y corner and its full size, dropping z. Example:
 * center (2,3) with extents (1,0.5) gives Rect(1,2.5,2,1).
 */
using UnityEngine;

public static class XBoundsExtension {
    public	static Rect	ToRect(this Bounds thisBounds) {
							Rect	r = new Rect();

							r.Set(
								thisBounds.center.x - thisBounds.extents.x,
								thisBounds.center.y - thisBounds.extents.y,
								thisBounds.extents.x * 2.0f,
								thisBounds.extents.y * 2.0f
							);

							return r;
						}
}

/*
 * Builds a height map of uSizeWidth by uSizeHeight cells from randomly placed round hills.
 * Generate clears the grid, adds uNumHills hills, rescales the heights to 0..1 and raises them to
 * the power uFlattening; GetCell then reads one height. Hill sizes and centres come from
 * UnityEngine.Random's shared global state.
 */
using System;
using UnityEngine;

public class XHillTerrain
{
		public ushort uSizeWidth {
				get;
				private set;
		}

		public ushort uSizeHeight {
				get;
				private set;
		}

		private float fHillMin;
		private float fHillMax;
		private ushort uNumHills;
		private ushort uFlattening;
		private bool bIsland;
		private uint uSeed;

		private float[] map;

		public XHillTerrain (ushort uSizeWidth, ushort uSizeHeight, float fHillMin, float fHillMax, ushort uNumHills, ushort uFlattening, bool bIsland, uint uSeed)
		{
				this.uSizeWidth = uSizeWidth;
				this.uSizeHeight = uSizeHeight;
				this.fHillMin = fHillMin;
				this.fHillMax = fHillMax;
				this.uNumHills = uNumHills;
				this.uFlattening = uFlattening;
				this.bIsland = bIsland;
				this.uSeed = uSeed;

				map = new float[uSizeWidth * uSizeHeight];
		}

		public float GetCell (int x, int y)
		{
				// Row-major index: cell (3,2) in a map 10 wide is element 23, and x and y must lie
				// inside the grid.
				return map [y * uSizeWidth + x];
		}

		private void Clear ()
		{
				Array.Clear (map, 0, map.Length);
		}

		private void OffsetCell (int x, int y, float value)
		{
				map [x + y * uSizeWidth] += value;
		}

		private void AddHill ()
		{
				float dim = UnityEngine.Random.Range (fHillMin, fHillMax);

				float fCenterX;
				float fCenterY;
				// Island hills sit at a random angle, in radians over nearly a full turn, and at a
				// random distance from the map centre, which keeps them toward the middle.
				// Otherwise a centre may fall up to dim outside the map, so edge hills are cut
				// off.
				if (bIsland) {
						float rndAngle = UnityEngine.Random.Range (0f, 6.28f);
						float distMin = dim / 2;
					    float distMax = uSizeWidth / 2 - dim;
						float dist = UnityEngine.Random.Range (distMin, distMax);
						
						fCenterX = uSizeWidth / 2f + (float)Math.Cos (rndAngle) * dist;
						fCenterY = uSizeHeight / 2f + (float)Math.Sin (rndAngle) * dist;
				} else {
						fCenterX = UnityEngine.Random.Range (-dim, uSizeWidth + dim);
						fCenterY = UnityEngine.Random.Range (-dim, uSizeHeight + dim);
				}

				float r2 = dim * dim;
				float dist2, value;
				// The scan box covers the radius plus one cell and is clamped to the grid, so a
				// hill partly off the map writes only its visible part.
				int sx = (int)(fCenterX - dim - 1);
				int ex = (int)(fCenterX + dim + 1);
				if (sx < 0) {
						sx = 0;
				}
				if (ex >= uSizeWidth) {
						ex = uSizeWidth - 1;
				}
				int sy = (int)(fCenterY - dim - 1);
				int ey = (int)(fCenterY + dim + 1);
				if (sy < 0) {
						sy = 0;
				}
				if (ey >= uSizeHeight) {
						ey = uSizeHeight - 1;
				}
				for (int x = sx; x <= ex; ++x) {
						for (int y = sy; y <= ey; ++y) {
								dist2 = (fCenterX - x) * (fCenterX - x) + (fCenterY - y) * (fCenterY - y);
								// Height is the radius squared minus the squared distance, an
								// inverted paraboloid. With dim 5, the centre gains 25, a cell 3
								// away gains 16, and cells 5 or more away gain nothing.
								value = r2 - dist2;
								if (value > 0) {
										map [x + y * uSizeWidth] += value;
								}
						}
				}
		}

		private void Normalize ()
		{
				float min = map [0 + 0 * uSizeWidth];
				float max = map [0 + 0 * uSizeWidth];

				int i = 0;
				for (int y = 0; y < uSizeHeight; ++y) {
						for (int x = 0; x < uSizeWidth; ++x) {
								float val = map [i];
								if (val < min) {
										min = val;
								}
								if (val > max) {
										max = val;
								}
								++i;
						}
				}
		
				// When all cells share one height, the division by max minus min is impossible, so
				// the map is cleared to zero instead.
				if (max != min) {
						i = 0;
						for (int y = 0; y < uSizeHeight; ++y) {
								for (int x = 0; x < uSizeWidth; ++x) {
										map [i] = (map [i] - min) / (max - min);
										++i;
								}
						}
				} else {
						Clear ();
				}
		}

		private void Flatten ()
		{
				// After Normalize the values are in 0..1, so repeated multiplication lowers low
				// ground most. With uFlattening 2, a height of 0.5 becomes 0.25 while 1 stays 1;
				// values of 0 or 1 leave the map unchanged.
				if (uFlattening > 1) {
						for (int x = 0; x < uSizeWidth; ++x) {
								for (int y = 0; y < uSizeHeight; ++y) {
										float val = 1;
										float at = map [x + y * uSizeWidth];
										for (int j = 0; j < uFlattening; ++j) {
												val *= at;
										}
										map [x + y * uSizeWidth] = val;
								}
						}
				}
		}

		public void Generate ()
		{
				Clear ();

				for (int i = 0; i < uNumHills; ++i) {
						AddHill ();
				}
		
				Normalize ();
				Flatten ();
		}
}

/*
 * Event listener told which TileController was clicked; the map selection screen implements it to
 * pick a headquarters.
 */
using UnityEngine;

public interface IMapController : IXEventListener {
		void TileClicked( TileController tileController );
}

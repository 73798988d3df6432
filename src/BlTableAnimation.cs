/*
 * Drives an animated move of a table cell toward an end position; the caller starts it, steps it
 * and ends it.
 */
using UnityEngine;


// TableView Animation再生
internal interface BlTableAnimation 
{
	bool UpdateAnimation();
	void StartAnimation( BlTableCell cell, Vector2 endPosition);
	void EndAnimation();
	Vector2 EndPosition{ set;}
}

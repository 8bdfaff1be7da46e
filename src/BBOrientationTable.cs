/*
 * Lays out children in a grid and animates them between a portrait grid and a landscape grid. Each
 * grid is a bounds rectangle plus a cell size, and positionForIndex turns a child's index into a
 * position in it. moveToLerp places every child between its positions in the start and end grids.
 * currentBounds and currentCellSize carry the last target forward so that the next change starts
 * from it, and setupAnimation seeds them.
 */
using UnityEngine;

public class BBOrientationTable : BBOrientationAnimation {
	
	public Bounds portraitBounds;
	public Bounds landscapeBounds;
	public Vector2 portraitCellSize;
	public Vector2 landscapeCellSize;
	
	protected Bounds currentBounds;
	protected Bounds startBounds;
	protected Bounds endBounds;
	
	protected Vector2 currentCellSize;
	protected Vector2 startCellSize;
	protected Vector2 endCellSize;
	
	public float sidePadding = 20;
	
	/// <summary>
	/// Whenever gizmos are drawn, places the children in the grid for the current orientation,
	/// overwriting the start and end grids.
	/// </summary>
	void OnDrawGizmos(){
		if(BBOrientationController.instance.isLandscape){
			startBounds = landscapeBounds;
			startCellSize = landscapeCellSize;
			endBounds = landscapeBounds;
			endCellSize = landscapeCellSize;
			
		}
		else{
			startBounds = portraitBounds;
			startCellSize = portraitCellSize;
			endBounds = portraitBounds;
			endCellSize = portraitCellSize;
		}
		moveToLerp(1.0f);
	}
	
	public override void setupAnimation () {
		if(BBOrientationController.instance.isLandscape){
			currentBounds = landscapeBounds;
			currentCellSize = landscapeCellSize;
			
		}
		else{
			currentBounds = portraitBounds;
			currentCellSize = portraitCellSize;
		}
	}
	
	public override void orientationWillChange () {
		
		// Each change animates from the layout the last one ended in.
		startBounds = currentBounds;
		startCellSize = currentCellSize;
		
		if(BBOrientationController.instance.isLandscape){
			endBounds = landscapeBounds;
			endCellSize = landscapeCellSize;
		}
		else{
			endBounds = portraitBounds;
			endCellSize = portraitCellSize;
		}
		currentBounds = endBounds;
		currentCellSize = endCellSize;
		
	}
			
	public override void moveToLerp (float lerpValue) {
		int i = 0;
		// Children are indexed in transform order, so reordering siblings changes the cells they
		// occupy.
		foreach (Transform child in transform) {
			Vector3 startPos = positionForIndex(i,startBounds,startCellSize);
			Vector3 endPos = positionForIndex(i,endBounds,endCellSize);
			child.localPosition = Vector3.Lerp(startPos,endPos,lerpValue);	
			i++;
		}
	}
	
	public Vector3 positionForIndex(int index, Bounds bounds, Vector2 cell){
		Vector3 anAnswer = Vector3.zero;
		// Cells per row is the width left after padding on both sides, divided by the cell width
		// with integer division. For example, width 768, padding 20 and cell 150 give 728 / 150 =
		// 4 per row, so index 5 sits in row 1, column 1.
		int xPerRow = (int)(bounds.size.x - sidePadding - sidePadding) / (int) cell.x;
		
		int row = index / xPerRow;
		int relativeIndex  = index - (row * xPerRow);
		
		// x starts at the bounds' left edge plus the padding and is centred in the cell; with
		// extents 384, column 1 sits at 150 + 75 - 384 + 20 = -139. Rows grow downward from the
		// top, so y is negated: row 1 with cell height 150 gives -225.
		anAnswer.x = (cell.x * relativeIndex) + (cell.x  / 2) - (bounds.extents.x) + sidePadding;
		anAnswer.y = (cell.y * row) + (cell.y / 2);
		anAnswer.y *= -1;
		// Children sit in the table's own plane.
		anAnswer.z = 0f;
		return anAnswer;
	}
	
}

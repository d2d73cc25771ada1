// Stand-in for NGUI's UIGrid (the UI library is not available here): lays its children out in rows of cells of a fixed size.
using UnityEngine;

public class UIGrid : MonoBehaviour {

	// Cells per row; 0 means a single line.
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// Inactive children take no cell.
	public bool hideInactive = true;

	// Places the children in cells, in child order: x grows right, y grows down.
	public void Reposition () {
		int x = 0;
		int y = 0;
		foreach (Transform child in transform) {
			if (hideInactive && !child.gameObject.activeSelf)
				continue;
			float z = child.localPosition.z;
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
			if (++x >= maxPerLine && maxPerLine > 0) {
				x = 0;
				++y;
			}
		}
	}
}

/*
 * Places one bird per row, stepping one lane each row and wrapping every five rows into a
 * diagonal.
 */
using UnityEngine;

public class DiagonalSequence : SequenceBase {

	public DiagonalSequence(int frames, float bpm){
		_frames = frames;
		_bpm = bpm;
	}

	public override void CreateRow(int rowNumber) {
		for(int i =0 ; i < GRID.Length; i++) {
			if (rowNumber%GRID.Length == i) {
				createAndMoveBird(130f, GRID[i], 0);

			}

		}
	}
}

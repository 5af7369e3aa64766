/*
 * Places one bird per row, stepping the opposite way to the diagonal, e.g. row 0 uses lane 4 since
 * 19 % 5 = 4.
 */
using UnityEngine;

public class ReverseDiagonalSequence : SequenceBase {

	public ReverseDiagonalSequence(int frames, float bpm){
		_frames = frames;
		_bpm = bpm;
	}

	public override void CreateRow(int rowNumber) {
		for(int i =0 ; i < GRID.Length; i++) {
			if ((19 - rowNumber)%GRID.Length == i) {
				createAndMoveBird(130f, GRID[i], 0);
				
			}
			
		}
	}
}

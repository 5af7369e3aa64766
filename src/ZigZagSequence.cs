/*
 * One bird steps a lane per row, reversing every five rows, with a 10% fruit chance elsewhere.
 */
using UnityEngine;

public class ZigZagSequence : SequenceBase {

	private bool _zigDirectionIsUp;
	public ZigZagSequence(int frames, float bpm) {
		_frames = frames;
		_bpm = bpm;
	}

	public override void CreateRow(int rowNumber) {
		if (rowNumber % 5 == 0) {
			// Starts false, so row 0 sets it to up.
			_zigDirectionIsUp = !_zigDirectionIsUp;
		}
		int r = rowNumber;
		if (!_zigDirectionIsUp) {
			// E.g. rows 5 to 9 give r of 19 to 15, lanes 4 down to 0.
			r = 24 - rowNumber;
		}
		for(int i =0 ; i < GRID.Length; i++) {
			if (r%GRID.Length == i) {
				createAndMoveBird(130f, GRID[i], 0);

			} else {
				float fruitDice = Random.Range(0f, 1f);
				if( fruitDice < 0.1f){
					createAndMoveFruit(100f, GRID[i], 0);
				}
			}

		}
	}
}

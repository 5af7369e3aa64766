/*
 * Two birds at lanes reshuffled every five rows, with a 10% fruit chance elsewhere.
 */
using UnityEngine;

public class RowsSequence : SequenceBase
{
	int[] row;

	public RowsSequence(int frames, float bpm) {
		_frames = frames;
		_bpm = bpm;
	}

	public override void CreateRow(int rowNumber) {
		// The first call needs a row number divisible by five, or row is still null.
		if (rowNumber % 5 == 0) {
			row = ShuffleRow ();
		}
		for(int i =0 ; i < GRID.Length; i++) {
			if(i < 2){
				createAndMoveBird(130f, GRID[row[i]], 0);
			}else{
				float fruitDice = Random.Range(0f, 1f);
				if( fruitDice < 0.1){
					createAndMoveFruit(100f, GRID[row[i]], 0);
				}
			}
		}
	}
}

/*
 * Alternates bird walls: rows with rowNumber % 4 == 0 fill the three largest GRID lanes, rows with
 * % 4 == 2 the three smallest, so the middle lane is blocked both times. Open lanes and odd rows
 * get a 10% fruit chance per lane.
 */
using UnityEngine;

public class UpDownSequence : SequenceBase
{
	public UpDownSequence(int frames, float bpm){
		_frames = frames;
		_bpm = bpm;
	}

	public override void CreateRow(int rowNumber) {

		if (rowNumber % 4 == 0) {
			for(int i =0 ; i < GRID.Length; i++) {
				if(i > 1){
					createAndMoveBird(130f, GRID[i], 0);
				}else{
					float fruitDice = Random.Range(0f, 1f);
					if( fruitDice < 0.1f){
						createAndMoveFruit(100f, GRID[i], 0);
					}
				}
			}
		} else if (rowNumber % 4 == 2) {
			for(int i =0 ; i < GRID.Length; i++) {
				if(i < 3){
					createAndMoveBird(130f, GRID[i], 0);
				}else{
					float fruitDice = Random.Range(0f, 1f);
					if( fruitDice < 0.1f){
						createAndMoveFruit(100f, GRID[i], 0);
					}
				}
			}
		} else {
			for(int i =0 ; i < GRID.Length; i++) {
				float fruitDice = Random.Range(0f, 1f);
				if( fruitDice < 0.1f){
					createAndMoveFruit(100f, GRID[i], 0);
				}
			}
		}
	}
}

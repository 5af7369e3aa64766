/*
 * Row pattern with a single power-up at a random lane on row 0, then a full wall of birds.
 */
using UnityEngine;

public class AllBirdsSequence : SequenceBase {

	public AllBirdsSequence(int frames, float bpm) {
		_frames = frames;
		_bpm = bpm;
	}

	public override void CreateRow(int rowNumber) { 
		if(rowNumber == 0){
			int goldenPlace = Random.Range(0, GRID.Length);
			createAndMovePowerUp(130f, GRID[goldenPlace], 0);
		}else if (rowNumber> 2)
		{
			// Rows 1 and 2 spawn nothing.
			for(int i =0 ; i < GRID.Length; i++) {
				createAndMoveBird(130f, GRID[i], 0);
			}
		}
	}
}

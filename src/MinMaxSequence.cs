/*
 * Builds each row from a table of bird and fruit counts, cycling through its first length rows.
 */
using UnityEngine;

public class MinMaxSequence : SequenceBase
{
	
	private int[,] _array;
	private int _length;
	public MinMaxSequence(int[,] array, int length, float bpm, int frames){
		_array = array;
		_length = length;
		_bpm = bpm;
		_frames = frames;
	}

	public override void CreateRow(int rowNumber) {
		// Columns are min birds, max birds, min fruits, max fruits.
		int minBirds = _array[rowNumber%_length, 0];
		int maxBirds = _array[rowNumber%_length, 1];
		int minFruits = _array[rowNumber%_length, 2];
		int maxFruits = _array[rowNumber%_length, 3];
		// Lanes fill in shuffled order: sure birds, then coin-flip birds up to max, then fruits
		// likewise. E.g. {1,2,1,2}: bird, 50% bird, fruit, 50% fruit, empty.
		int[] order = ShuffleRow();
		for(int i =0 ; i < GRID.Length; i++) {
			if(i <= minBirds - 1){
				createAndMoveBird(130f, GRID[order[i]], 0);
			} else if(i <= maxBirds - 1){
				float chance = Random.Range(0f, 1f);
				if(chance > 0.5 ){
					createAndMoveBird(130f, GRID[order[i]], 0);
				}
			} else if(i <= maxBirds + minFruits - 1){
				createAndMoveFruit(100f, GRID[order[i]], 0);
			} else if(i <= maxBirds + maxFruits - 1){
				float chance = Random.Range(0f, 1f);
				if(chance > 0.5 ){
					createAndMoveFruit(100f, GRID[order[i]], 0);
				}
			}
		}
	}
}

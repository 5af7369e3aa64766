/*
 * Random row generator whose bird chance grows with each ProgressDifficulty call, at a rate set by
 * SetDiffEase or SetDiffHard.
 */
using UnityEngine;

public class RandomSequence : SequenceBase {

	public const float HARD_DIFFICULTY_FACTOR = 0.00003f;
	public const float EASE_DIFFICULTY_FACTOR = 0.000025f;

	private float _difficulty = 0.02f;
	private float _difficultyFactor = HARD_DIFFICULTY_FACTOR;
	private float _shieldProbability = 0.004f;
	private int count = 0;

	public RandomSequence(int frames, float bpm){
		_frames = frames;
		_bpm = bpm;
	}

	public float Difficulty {
		get {
			return _difficulty;
		}
	}

	public void SetDiffEase() {
		_difficultyFactor = EASE_DIFFICULTY_FACTOR;
	}

	public void SetDiffHard() {
		_difficultyFactor = HARD_DIFFICULTY_FACTOR;
	}

	public void ProgressDifficulty() {
		// From 0.02, the hard rate needs about 9,334 calls to reach the 0.3 cap.
		if (_difficulty < 0.3f) {
			_difficulty += _difficultyFactor;
		}
	}

	public override void CreateRow(int rowNumber) {

		int goldenPlace = -1;
		count++;
		// Random.Range(5, 15) yields 5 to 14, so a golden fruit needs at least 6 rows after the
		// last one.
		if (count > Random.Range (5, 15)) {
			goldenPlace = Random.Range (0, GRID.Length);
			count = 0;
		}

		int birdCounter = 0;
		for(int i =0 ; i < GRID.Length; i++) {

			// One roll per lane: below 0.1 fruit, 0.2 to 0.24 plus difficulty bird, then a 0.004
			// band for a power-up. At difficulty 0.02 a bird has a 6% chance.
			float fruitDice = Random.Range(0f, 1f);
			if(goldenPlace == i){
				createAndMoveGoldenFruit(130f, GRID[i], 0);
			} else if( 0 < fruitDice && fruitDice <0.1f) {
				createAndMoveFruit(100f, GRID[i], 0);
			} else if (0.2f < fruitDice && fruitDice < 0.24f+_difficulty){
				birdCounter++;
				// At most four birds per row.
				if(birdCounter<5){
					createAndMoveBird(130f, GRID[i], 0);
				}
			} else if(0.24f+_difficulty< fruitDice && fruitDice< 0.24f+_difficulty+_shieldProbability ){
				createAndMovePowerUp(130f, GRID[i], 0);
			}

		}
	}
}

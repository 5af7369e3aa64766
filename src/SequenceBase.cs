/*
 * Base for row patterns that place pooled pickups and birds on a five-lane grid. The pools are
 * static arrays assigned from outside and shared by every sequence, each with its own cursor, so
 * they must be set before any CreateRow call. Subclasses override CreateRow and call the
 * createAndMove helpers with an x position and a GRID value as y.
 */
using UnityEngine;

public class SequenceBase{

	/// <summary>
	/// Y positions of the five lanes, 36 units apart.
	/// </summary>
	public static readonly float[] GRID = new [] {-64f, -28f, 8f, 44f, 80f};
	/// <summary>
	/// Only stored and exposed here, through Frames and Bpm.
	/// </summary>
	protected int _frames;
	protected float _bpm;

	public int Frames {
		get {
			return _frames;
		}
	}

	public float Bpm {
		get {
			return _bpm;
		}
	}

	public static PickUpMoving[] fruits {
		get {
			return _fruits;
		}
		set {
			_fruits = value;
		}
	}

	public static BirdSc[] birds{
		get{ 
			return _birds;
		}
		set{ 
			_birds = value;
		}
	}



	
	public static PickUpMoving[] powerUps {
		get {
			return _powerUps;
		}
		set {
			_powerUps = value;
		}
	}

	

	public static PickUpMoving[] goldenFruits {
		get {
			return _goldenFruits;
		}
		set {
			_goldenFruits = value;
		}
	}

	public SequenceBase(){
		_frames = 20;
		_bpm = 1.2f;
	}

	public SequenceBase (int frames, float bpm) {
		_frames = frames;
		_bpm = bpm;
	}
	
	public virtual void CreateRow(int rowNumber) {	
	}

	protected static PickUpMoving[] _fruits;
	protected static int _currentFruit = 0;
	protected static BirdSc[] _birds;
	protected static int _currentBird = 0;
	protected static PickUpMoving[] _powerUps;
	protected static int _currentPowerUp = 0;
	protected static PickUpMoving[] _goldenFruits;
	protected static int _currentGolden = 0;

	public void createAndMoveFruit(float x, float y, float z)
	{
		PickUpMoving f = _fruits [_currentFruit];
		f.gameObject.transform.position = new Vector3 (x, y, z);
		f.StartMoving ();
		// Reuses pool objects in turn; with a pool of 10, the eleventh call repositions the first
		// fruit again, whatever its state.
		_currentFruit = (_currentFruit + 1) % _fruits.Length;
	}

	public void createAndMoveBird(float x, float y, float z)
	{
		BirdSc f = _birds [_currentBird];
		f.gameObject.transform.position = new Vector3 (x, y, z);
		f.StartMoving ();
		_currentBird = (_currentBird + 1) % _birds.Length;
	}
	
	public void createAndMovePowerUp(float x, float y, float z)
	{
		PickUpMoving f = _powerUps [_currentPowerUp];
		f.gameObject.transform.position = new Vector3 (x, y, z);
		f.StartMoving ();
		_currentPowerUp = (_currentPowerUp + 1) % _powerUps.Length;
	}

	public void createAndMoveGoldenFruit(float x, float y, float z)
	{
		PickUpMoving f = _goldenFruits [_currentGolden];
		f.gameObject.transform.position = new Vector3 (x, y, z);
		f.StartMoving ();
		_currentGolden = (_currentGolden + 1) % _goldenFruits.Length;
	}
	
	protected int[] ShuffleRow()
	{
		int[] row = new[]{0, 1, 2, 3, 4};
		// Fisher-Yates shuffle of the five lane indexes; each step swaps a random index below i
		// into position i-1.
		for (int i = row.Length; i > 0; i--) {
			int r = Random.Range(0, i);
			int temp = row[r];
			row[r] = row[i-1];
			row[i-1] = temp;
		}
		return row;
	}
}

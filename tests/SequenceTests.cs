using System;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

/// <summary>
/// The spawn patterns, read from the pool objects each row sends. The pool indexes are static and
/// shared, so rows are read by the objects they enable, never by slot, and the pools have the
/// example's sizes, so the indexes left behind stay in range for it.
/// </summary>
public class SequenceTests : GameTest
{
	public SequenceTests()
	{
		SequenceBase.birds = Pool<BirdSc>(20);
		SequenceBase.fruits = Pool<PickUpMoving>(10);
		SequenceBase.powerUps = Pool<PickUpMoving>(2);
		SequenceBase.goldenFruits = Pool<PickUpMoving>(2);
	}

	static T[] Pool<T>(int n) where T : PickUpMoving
	{
		T[] pool = new T[n];
		for(int i = 0; i < n; i++)
		{
			GameObject go = new GameObject("Pickup");
			go.AddComponent<BoxCollider2D>();
			go.AddComponent<SpriteRenderer>();
			pool[i] = go.AddComponent<T>();
		}
		return pool;
	}

	/// <summary>One char a lane: B bird, F fruit, P power-up, G golden fruit; never two on one lane.</summary>
	static string Row(SequenceBase s, int n)
	{
		PickUpMoving[][] pools = { SequenceBase.birds, SequenceBase.fruits, SequenceBase.powerUps, SequenceBase.goldenFruits };
		foreach(PickUpMoving[] pool in pools)
			foreach(PickUpMoving p in pool)
				p.renderer.enabled = false;
		s.CreateRow(n);
		char[] lanes = ".....".ToCharArray();
		for(int k = 0; k < pools.Length; k++)
			foreach(PickUpMoving p in pools[k])
				if(p.renderer.enabled)
				{
					int lane = Array.IndexOf(SequenceBase.GRID, p.transform.position.y);
					Assert.Equal('.', lanes[lane]);
					lanes[lane] = "BFPG"[k];
				}
		return new string(lanes);
	}

	static string Birds(SequenceBase s, int n)
	{
		return Row(s, n).Replace('F', '.');
	}

	static string Bird(int lane)
	{
		return ".....".Remove(lane, 1).Insert(lane, "B");
	}

	static int Count(string row, char c)
	{
		return row.Split(c).Length - 1;
	}

	[Fact]
	public void FixedPatternsPutBirdsInTheirLanes()
	{
		Random.seed = 1;
		SequenceBase diagonal = new DiagonalSequence(20, 1.2f), reverse = new ReverseDiagonalSequence(20, 1.2f);
		SequenceBase zigZag = new ZigZagSequence(25, 1.2f), upDown = new UpDownSequence(20, 1.2f);
		for(int r = 0; r < 25; r++)
		{
			if(r < 20)
			{
				Assert.Equal(Bird(r % 5), Row(diagonal, r));
				Assert.Equal(Bird(4 - r % 5), Row(reverse, r));
				Assert.Equal(r % 2 == 1 ? "....." : r % 4 == 0 ? "..BBB" : "BBB..", Birds(upDown, r));
			}
			// up for rows 0-4, down for 5-9, and so on
			Assert.Equal(Bird(r / 5 % 2 == 0 ? r % 5 : 4 - r % 5), Birds(zigZag, r));
		}

		SequenceBase allBirds = new AllBirdsSequence(5, 1.2f);
		Assert.Equal(4, Count(Row(allBirds, 0), '.'));
		Assert.Equal(1, Count(Row(allBirds, 0), 'P'));
		Assert.Equal(".....", Row(allBirds, 1));
		Assert.Equal(".....", Row(allBirds, 2));
		Assert.Equal("BBBBB", Row(allBirds, 3));
		Assert.Equal("BBBBB", Row(allBirds, 4));
	}

	[Fact]
	public void ShuffledPatternsKeepTheirCounts()
	{
		Random.seed = 2;
		RowsSequence rows = new RowsSequence(20, 1.2f);
		string lanes = null;
		for(int r = 0; r < 20; r++)
		{
			string birds = Birds(rows, r);
			Assert.Equal(2, Count(birds, 'B'));
			if(r % 5 != 0)
				Assert.Equal(lanes, birds); // one shuffle for five rows
			lanes = birds;
		}

		MinMaxSequence minMax = new MinMaxSequence(new int[,] { { 1, 3, 1, 2 } }, 1, 1.2f, 20);
		for(int r = 0; r < 200; r++)
		{
			string row = Row(minMax, r);
			Assert.InRange(Count(row, 'B'), 1, 3);
			Assert.InRange(Count(row, 'F'), 1, 2);
		}

		// Four sure birds leave one lane free, and the shuffle lets it be any of the five.
		MinMaxSequence fourBirds = new MinMaxSequence(new int[,] { { 4, 4, 0, 0 } }, 1, 1.2f, 20);
		string free = "";
		for(int r = 0; r < 100; r++)
			free += Row(fourBirds, r).IndexOf('.');
		for(int lane = 0; lane < 5; lane++)
			Assert.Contains(lane.ToString(), free);
	}

	[Fact]
	public void RandomSequenceCapsBirdsAndDifficulty()
	{
		Random.seed = 3;
		RandomSequence random = new RandomSequence(20, 1.2f);
		for(int i = 0; i < 20000; i++)
			random.ProgressDifficulty();
		float cap = random.Difficulty;
		Assert.InRange(cap, 0.3f, 0.3f + RandomSequence.HARD_DIFFICULTY_FACTOR);
		random.ProgressDifficulty();
		Assert.Equal(cap, random.Difficulty);

		for(int r = 0; r < 3000; r++)
			Assert.InRange(Count(Row(random, r), 'B'), 0, 4);
	}

	[Fact]
	public void PoolsAreReusedRoundRobinMovingObjectsInFlight()
	{
		PickUpMoving[] pool = SequenceBase.birds;
		foreach(PickUpMoving p in pool)
			p.renderer.enabled = false;
		SequenceBase diagonal = new DiagonalSequence(20, 1.2f);
		int first = -1, last = -1;
		for(int i = 0; i <= pool.Length; i++)
		{
			foreach(PickUpMoving p in pool)
				p.transform.position = new Vector3(0, 0, 0);
			diagonal.CreateRow(i);
			int sent = Array.FindIndex(pool, p => p.transform.position.x == 130f);
			if(i > 0)
				Assert.Equal((last + 1) % pool.Length, sent);
			else
				first = sent;
			last = sent;
		}
		Assert.Equal(first, last); // one more than the pool holds sends the first again
		Assert.True(Array.TrueForAll(pool, p => p.renderer.enabled)); // none was stopped in flight
	}
}

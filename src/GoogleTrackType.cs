/*
 * Kinds of tracking hits, each with a fixed integer value.
 */
using UnityEngine;

public enum GoogleTrackType
{
	GALevel = 0,
	GAEvent = 1,
	GAPurchaseItem = 2,
	GATiming = 3
}

/*
 * Orders within sorting layers; the tesla line draws at 100.
 */
using UnityEngine;

public class SortOrders {
	public const int LINE_TESLA 	= 100;
	public const int TOWER_SPAWN 	= 20;
	public const int TOWER_CLICK 	= 16;
}

/*
 * Shared tuning values in local units, the state names that CharacterBase and
 * CharacterDragDropItem compare against, and character type ids. The fields are static and not
 * readonly, so a change at runtime reaches every user.
 */
using UnityEngine;

public class CharacterConstants {
	public static float DROP_LIMIT_RADIUS = 60f;		// 捡起角色时的移动极限半径
	public static float BIG_CHARACTER_HEIGHT = 200;
	public static float BIG_CHARACTER_WIDTH = 200;
	/// <summary>
	/// Each 20 units below the grid's top edge adds 1 to the sorting order.
	/// </summary>
	public static float ORDER_IN_LAYER_STEP = 20;
	public static float GRID_HEIGHT = 100;
	public static float GRID_WIDTH = 200;
	public static float DROP_SPEED = 4;
	/// <summary>
	/// Negative: one stacking check uses its absolute value, the other uses it as a lower bound.
	/// </summary>
	public static float PILE_UP_DISTANCE = -20;

	public static string STATE_IDLE = "idle";
	public static string STATE_DROP = "drop";
	public static string STATE_CLAMP = "clamp";
	public static string STATE_WALK = "walk";
	public static string STATE_PLAY = "play";

	public static int CHARACTER_TYPE_ID_BEAR = 1000;
	public static int CHARACTER_TYPE_ID_DRAGON = 2000;
	public static int CHARACTER_TYPE_ID_PENGUIN = 3000;
	public static int CHARACTER_TYPE_ID_PIG = 4000;
	public static int CHARACTER_TYPE_ID_CAT = 5000;
	public static int CHARACTER_NUM_LIMIT = 1000;

	public static int CHARACTER_DEFAULT_ID_PENGUIN = 3001;

}

/*
 * Editor-created asset bundling cursor movement, slowdown and scale tuning values as public
 * fields; values saved in an asset replace these initializers.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Cursor Config", menuName = "Cursor Config")]
public class CursorConfig : ScriptableObject
{
	public AnimationCurve MovementCurve = AnimationCurve.Linear(0, 0, 1, 1);
	public float MovementSpeed = 10f;
	public float MovementAcceleration = 10f;
	public float SlowdownSpeed = 5f;
	public float SlowdownAcceleration = 10f;
	public float SlowdownThreshold = 0.75f;
	public int ScreenMargins = 50;
	public float ScaleAcceleration = 10f;
	public Vector2 MinMaxScale = new Vector2(1, 1.2f);
}

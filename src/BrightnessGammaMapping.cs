/*
 * Asset holding two editable curves, each defaulting to a straight line from (0,0) to (1,1),
 * exposed through getters so callers cannot assign a different curve.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Brightness Gamma Mapping", menuName = "Brightness Gamma Mapping")]
public class BrightnessGammaMapping : ScriptableObject
{
	[SerializeField]
	private AnimationCurve _BrightnessMap = AnimationCurve.Linear(0, 0, 1, 1);
	[SerializeField]
	private AnimationCurve _GammaMap = AnimationCurve.Linear(0, 0, 1, 1);

	public AnimationCurve BrightnessMap
	{
		get
		{
			return _BrightnessMap;
		}
	}

	public AnimationCurve GammaMap
	{
		get
		{
			return _GammaMap;
		}
	}
}

/*
 * On each Surfing level change, sets the scroll material's x speed to level velocity × 0.035 ×
 * mMultiplier × mWaveMaterialYRepeat; level 0 with both factors at 1 gives 8.5 × 0.035 = 0.2975.
 */
using UnityEngine;

[RequireComponent(typeof(NoScrollMaterial))]
public class EnvironmentScroll : MonoBehaviour
{
	NoScrollMaterial mScrollMaterial;

	public float mMultiplier = 1;

	void Awake()
	{
		mScrollMaterial = GetComponent<NoScrollMaterial>();
		
		Surfing surfing = FindObjectOfType(typeof(Surfing)) as Surfing;
		surfing.HandleLevelChange += OnLevelChanged;

	}

	void OnLevelChanged ( params object[] inArgs )
	{
		mScrollMaterial.mVel.x = Config.kLevelVel[(int)inArgs[0]] * Config.kWaveMeshUvScrollMultiplier * mMultiplier * Config.sInstance.mWaveMaterialYRepeat;
	}
}

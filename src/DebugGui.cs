/*
 * While Config.sIsDebugMenuOn is set, draws a row along the bottom of the screen. The row has a
 * Reset button that reloads the current level through NoLoader and boxes showing live Surfing
 * values.
 */
using UnityEngine;

public class DebugGui : MonoBehaviour
{
    private GUILayoutOption[] mOptions;

    void Start()
    {
        mOptions = new GUILayoutOption[2];
        mOptions[0] = GUILayout.Width(100);
        mOptions[1] = GUILayout.Height(30);
    }

    void OnGUI()
    {
        if (!Config.sIsDebugMenuOn)
        {
            return;
        }

        GUILayout.BeginVertical();
        // A spacer of screen height minus the 30-pixel row height pushes the row to the bottom
        // edge.
        GUILayout.Space(Screen.height-30);
        GUILayout.EndVertical();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Reset", mOptions))
        {
            NoLoader.Load(NoLoader.sLevelName, "Loader");
        }

        GUILayout.Box("Health: " + Surfing.sInstance.health, mOptions);
        GUILayout.Box("Multiplier: x" + Surfing.sInstance.multiplier, mOptions);
        GUILayout.Box("Score: " + Surfing.sInstance.score, mOptions);
        GUILayout.Box("Coins: " + Surfing.sInstance.coins, mOptions);
        GUILayout.Box("Boost: " + Surfing.sInstance.boost, mOptions);
        GUILayout.Box("Bonus: " + Surfing.sInstance.bonusCount + "of " + Surfing.sInstance.bonusGoal, mOptions);
        GUILayout.Box("Dis: " + Surfing.sInstance.distance, mOptions);

        GUILayout.EndHorizontal();
    }
}

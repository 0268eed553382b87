/*
 * Once per install, guarded by the isDefaultESoundSet pref, copies the raw int that PlayerPrefs
 * holds under the high-score stat's key back through SetStat; Awake reads that int before Start
 * writes.
 */
using UnityEngine;

public class EncryptionFix : MonoBehaviour 
{
    public NoStatInt mHighScoreStat;

    int mHighScore;

    void Awake()
    {
        mHighScore = PlayerPrefs.GetInt(mHighScoreStat.mKey, -1);
    }

    void Start()
    {
        if (PlayerPrefs.GetInt("isDefaultESoundSet", 0) != 0)
        {
            return;
        }

        if (mHighScore != -1)
        {
            mHighScoreStat.SetStat(mHighScore);
        }

        PlayerPrefs.SetInt("isDefaultESoundSet", 1);
    }
}

/*
 * Declares debug init, update and Render methods and a DebugPickup class, all with empty bodies,
 * so calling Render or letting Start run has no visible effect.
 */
using UnityEngine;

public class DebugRenderer : MonoBehaviour
{
	void Start () 
	{
	}

    #region - Initialize -

    void InitDebugBarrel()
    {
    }

    void InitDebugPlayerLine()
    {
    }

    void InitDebugCrossSection()
    {
    }

    void InitDebugPickups()
    {
    }

    void InitDebugPlayer()
    {
    }

    void InitDebugHighLines()
    {
    }
    #endregion

    #region - Render -

    public void Render()
    {
    }

    void UpdateDebugBarrel()
    {
    }

    void UpdateDebugCrossSection()
    {
    }

    void UpdateDebugHighLines()
    {
    }

    void UpdateDebugPickups()
    {
    }

    void UpdateDebugPlayer()
    {
    }
    #endregion

}

class DebugPickup
{
}

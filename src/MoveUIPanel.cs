/*
 * Calls Strike on the assigned background flash, and does nothing when none is assigned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MoveUIPanel : MonoBehaviour
{
    public BackgroundFlash BackGround;

    void Start()
    {

    }

    public void CallLighting()
    {
        if(BackGround != null)
        {
            BackGround.Strike();
        }
    }
}

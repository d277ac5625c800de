/*
 * Starts a one-time lava rise when the player first enters this trigger. It copies its own target
 * offset, speed and wait into the linked MoveTiles, shakes the camera with preset 0, and starts
 * MoveAcid as a coroutine on that component. triggered is never cleared, so later entries do
 * nothing. Start registers the trigger with the game manager and deactivates it.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;



public class LavaTrigger : MonoBehaviour
{
    public MoveTiles _moveTiles;
    private ProCamera2DShake _proCamera2DShake;

    private bool triggered = false;
    public float PositonToMoveTo = 5;
    public float waitTime = 5;
    public float moveSpeed = 1;

    void Awake()
    {
        _proCamera2DShake = GetComponent<ProCamera2DShake>();
    }

    void Start()
    {
        MainGameManager.instance.AddEnemyToList(gameObject);
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" && triggered == false)
        {
            triggered = true;

            _moveTiles.PositonToMoveTo = PositonToMoveTo;
            _moveTiles.moveSpeed = moveSpeed;
            _moveTiles.waitTime = waitTime;

            _proCamera2DShake.Shake(0);
            _moveTiles.StartCoroutine(_moveTiles.MoveAcid());
        }
    }


}

/*
 * Drives one of a boss's two hands, the side chosen by isRightHand. Awake records the spawn
 * position and the single EnemyHealthManager for that side, and Update mirrors the sprite and
 * shows that side's health bar while it is hurt. The public attack coroutines return the hand to
 * its start and then slam it 10 units down to a target picked by the shared attackPhase counter.
 * When the slam ends they shake the camera and play SmashFx. Every move goes through
 * MoveOverSeconds, so each leg takes HandSpeed seconds.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BigHand : MonoBehaviour {
    public AudioClip SmashFx;
    public Image LeftLifeBarFill;
    public Image RightLifeBarFill;

    /// <summary>
    /// Awake assigns only the field for this hand's side, so the other stays null, and Update reads
    /// only the assigned one.
    /// </summary>
    private EnemyHealthManager _leftEnemyHealthManager;
    private EnemyHealthManager _rightEnemyHealthManager;
    private ProCamera2DShake _proCamera2DShake;
    /// <summary>
    /// Bag of values used by PickNumber, refilled only once it is empty.
    /// </summary>
    private List<int> randomNumbers = new List<int>();
    public bool isRightHand = true;

    /// <summary>
    /// Captured once in Awake, so all move targets are offsets from where the hand stood at
    /// creation, with z forced to 0.
    /// </summary>
    private Vector3 StartingPosition;
    public float HandSpeed = 3f;
    /// <summary>
    /// Cycles 0, 1, 2, 0 and is shared by all six attack methods, so the target of any attack
    /// depends on how many attacks of any kind this hand has already run.
    /// </summary>
    private int attackPhase;

	private void Awake() {
        _proCamera2DShake = GetComponent<ProCamera2DShake>();

        StartingPosition = transform.position;
        if (isRightHand) {
            _rightEnemyHealthManager = GetComponent<EnemyHealthManager>();
        } else {
            _leftEnemyHealthManager = GetComponent<EnemyHealthManager>();
        }
	}

    /// <summary>
    /// Bars start hidden and are shown only while the hand is hurt; the null checks let a hand
    /// start without a bar assigned.
    /// </summary>
    private void Start() {
        if (RightLifeBarFill != null) {
            RightLifeBarFill.enabled = false;
        }
        if (LeftLifeBarFill != null) {
            LeftLifeBarFill.enabled = false;
        }
    }

    void UpdateLeftHealthBar() {
        LeftLifeBarFill.enabled = true;
        // Ratio of current to full health; the 0.01 factor makes full health match the bar's 0.01
        // y scale, e.g. a ratio of 0.5 gives an x scale of 0.005, half the bar's width.
        float percentage = _leftEnemyHealthManager.CurrentenemyHealth / _leftEnemyHealthManager.enemyHealth;
        percentage *= 0.01f;
        LeftLifeBarFill.rectTransform.localScale = new Vector3(percentage, 0.01f, 1f);
        // Update calls this on every hurt frame, so a new hide coroutine starts each time; the bar
        // turns off one second after each call, and a later call turns it back on.
        StartCoroutine(HideHealthBar(LeftLifeBarFill));
    }

    /// <summary>
    /// Same steps as UpdateLeftHealthBar, applied to the right hand's bar and manager.
    /// </summary>
    void UpdateRightHealthBar() {
        RightLifeBarFill.enabled = true;
        float percentage = _rightEnemyHealthManager.CurrentenemyHealth / _rightEnemyHealthManager.enemyHealth;
        percentage *= 0.01f;
        RightLifeBarFill.rectTransform.localScale = new Vector3(percentage, 0.01f, 1f);
        StartCoroutine(HideHealthBar(RightLifeBarFill));
    }

    private IEnumerator HideHealthBar(Image healthBar) {
        yield return new WaitForSeconds(1f);
        healthBar.enabled = false;
    }
    /// <summary>
    /// Scale is rewritten every frame: 2 on both axes, with x negated for the left hand so it draws
    /// as a mirror of the right.
    /// </summary>
    private void Update() {
        if (isRightHand) {
            if (_rightEnemyHealthManager.isHurt) {
                UpdateRightHealthBar();
            }
            transform.localScale = new Vector3(2,2,1);
        } else {
            if (_leftEnemyHealthManager.isHurt) {
                UpdateLeftHealthBar();
            }
            transform.localScale = new Vector3(-2,2,1);
        }
	}

    /// <summary>
    /// Draws without replacement, so each value from 0 to maxNum-1 comes back once in random order
    /// before the bag refills, e.g. maxNum 3 might give 2, 0, 1 and then start a new round. maxNum
    /// is read only at refill, and with maxNum 0 the bag stays empty and the indexing throws.
    /// </summary>
    private int PickNumber(int maxNum) {
        if (randomNumbers.Count <= 0) {
            randomNumbers.Clear();
            for (int i = 0; i < maxNum; i++) {
                randomNumbers.Add(i);
            }
        }

        // The int overload of Random.Range excludes its max, so index is always a valid position
        // in the bag.
        int index = UnityEngine.Random.Range(0, randomNumbers.Count);
        int pick = randomNumbers[index];
        randomNumbers.RemoveAt(index);
        return pick;
    }

    /// <summary>
    /// Lowers the hand 6.5 units below its start over HandSpeed seconds. Neither this nor the
    /// return method stops running moves, so calling one mid-move leaves two coroutines writing the
    /// position each frame.
    /// </summary>
    public void MoveHandsToPosition() {
        StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x, StartingPosition.y - 6.5f, 0), HandSpeed));
    }

    public void MoveHandsToStartingPosition() {
        StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x, StartingPosition.y, 0), HandSpeed));
    }

    /// <summary>
    /// Moves linearly with t = elapsed / seconds, e.g. with seconds 3 the hand is halfway at 1.5 s.
    /// The start is read from objectToMove but the position written is this component's transform;
    /// every caller here passes gameObject, so both refer to the same object.
    /// </summary>
    public IEnumerator MoveOverSeconds(GameObject objectToMove, Vector3 end, float seconds) {
        float elapsedTime = 0;
        Vector3 startingPos = objectToMove.transform.position;
        while (elapsedTime < seconds) {
            transform.position = (Vector3.Lerp(startingPos, end, (elapsedTime / seconds)));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // The last loop frame stops short of t = 1, so this snaps exactly to end; with seconds 0
        // or less the loop is skipped and the hand jumps straight there.
        transform.position = end;
    }

    /// <summary>
    /// Each attack first returns to the start, which takes HandSpeed seconds, and starts the slam
    /// once it is there.
    /// </summary>
    public IEnumerator LeftHandAttack1() {
        // With this lead-in an attack takes 0.5 + 2 × HandSpeed seconds before the shake, e.g. 6.5
        // s at the default HandSpeed of 3.
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x, StartingPosition.y, 0), HandSpeed));

        // Waiting the same time the return move takes lets that move run its course before the
        // slam coroutine starts driving the same transform.
        yield return new WaitForSeconds(HandSpeed);

        // Left hand's first pattern: phases 0, 1 and 2 slam at x offsets -3, +3 and 0, each 10
        // units below the start.
        if (attackPhase == 0) {
            attackPhase = 1;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x - 3, StartingPosition.y - 10, 0), HandSpeed));
        } else if (attackPhase == 1) {
            attackPhase = 2;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x + 3, StartingPosition.y - 10, 0), HandSpeed));
        } else if (attackPhase == 2) {
            attackPhase = 0;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x, StartingPosition.y - 10, 0), HandSpeed));
        }

        // The shake comes as the slam's duration elapses, at the bottom; the hand then stays down
        // until another move starts.
        yield return new WaitForSeconds(HandSpeed);
        ShakeTheScreen();
    }

    /// <summary>
    /// Mirror of LeftHandAttack1, with x offsets +3, -3 and 0 by phase.
    /// </summary>
    public IEnumerator RightHandAttack1() {
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x, StartingPosition.y, 0), HandSpeed));

        yield return new WaitForSeconds(HandSpeed);

        if (attackPhase == 0) {
            attackPhase = 1;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x + 3, StartingPosition.y - 10, 0), HandSpeed));
        } else if (attackPhase == 1) {
            attackPhase = 2;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x - 3, StartingPosition.y - 10, 0), HandSpeed));
        } else if (attackPhase == 2) {
            attackPhase = 0;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x, StartingPosition.y - 10, 0), HandSpeed));
        }

        yield return new WaitForSeconds(HandSpeed);
        ShakeTheScreen();
    }

    /// <summary>
    /// Second left-hand pattern, with x offsets +4, 0 and +3 by phase.
    /// </summary>
    public IEnumerator LeftHandAttack2() {
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x, StartingPosition.y, 0), HandSpeed));

        yield return new WaitForSeconds(HandSpeed);

        if (attackPhase == 0) {
            attackPhase = 1;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x + 4, StartingPosition.y - 10, 0), HandSpeed));
        } else if (attackPhase == 1) {
            attackPhase = 2;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x, StartingPosition.y - 10, 0), HandSpeed));
        } else if (attackPhase == 2) {
            attackPhase = 0;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x + 3, StartingPosition.y - 10, 0), HandSpeed));
        }

        yield return new WaitForSeconds(HandSpeed);
        ShakeTheScreen();
    }

    /// <summary>
    /// Second right-hand pattern, with x offsets 0, -4 and -3 by phase.
    /// </summary>
    public IEnumerator RightHandAttack2() {
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x, StartingPosition.y, 0), HandSpeed));

        yield return new WaitForSeconds(HandSpeed);

        if (attackPhase == 0) {
            attackPhase = 1;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x, StartingPosition.y - 10, 0), HandSpeed));
        } else if (attackPhase == 1) {
            attackPhase = 2;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x - 4, StartingPosition.y - 10, 0), HandSpeed));
        } else if (attackPhase == 2) {
            attackPhase = 0;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x - 3, StartingPosition.y - 10, 0), HandSpeed));
        }

        yield return new WaitForSeconds(HandSpeed);
        ShakeTheScreen();
    }

    /// <summary>
    /// Third left-hand pattern, with x offsets -3, +3 and then a wide +10.
    /// </summary>
    public IEnumerator LeftHandAttack3() {
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x, StartingPosition.y, 0), HandSpeed));

        yield return new WaitForSeconds(HandSpeed);

        if (attackPhase == 0) {
            attackPhase = 1;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x - 3, StartingPosition.y - 10, 0), HandSpeed));
        } else if (attackPhase == 1) {
            attackPhase = 2;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x + 3, StartingPosition.y - 10, 0), HandSpeed));
        } else if (attackPhase == 2) {
            attackPhase = 0;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x + 10, StartingPosition.y - 10, 0), HandSpeed));
        }

        yield return new WaitForSeconds(HandSpeed);
        ShakeTheScreen();
    }

    /// <summary>
    /// Third right-hand pattern, with x offsets -8, -3 and +3, which are not an exact mirror of the
    /// left hand's.
    /// </summary>
    public IEnumerator RightHandAttack3() {
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x, StartingPosition.y, 0), HandSpeed));

        yield return new WaitForSeconds(HandSpeed);

        if (attackPhase == 0) {
            attackPhase = 1;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x - 8, StartingPosition.y - 10, 0), HandSpeed));
        } else if (attackPhase == 1) {
            attackPhase = 2;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x - 3, StartingPosition.y - 10, 0), HandSpeed));
        } else if (attackPhase == 2) {
            attackPhase = 0;
            StartCoroutine(MoveOverSeconds(gameObject, new Vector3(StartingPosition.x + 3, StartingPosition.y - 10, 0), HandSpeed));
        }

        yield return new WaitForSeconds(HandSpeed);
        ShakeTheScreen();
    }

    /// <summary>
    /// Passes index 0 to the ProCamera2D shake component on this object, then plays SmashFx through
    /// the BetterSoundManager singleton.
    /// </summary>
    private void ShakeTheScreen() {
        _proCamera2DShake.Shake(0);
        BetterSoundManager.instance.PlaySoundFx(SmashFx);
    }
}

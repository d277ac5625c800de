/*
 * Tracks an enemy's health and plays its hit and death effects. Damage subtracts a hit, flashes
 * the sprite white and ignores further hits for InvulnerableDuration seconds. When health reaches
 * zero, CheckEnemyHelth disables the collider and slows game time, and KillEnemy runs the death
 * sequence: camera shake, repeated death sound, fire particles, a fade to black and then to
 * transparent, and finally deactivation. OnEnable and OnDisable reset health, colour and flags, so
 * a deactivated enemy can be enabled again from a clean state.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class EnemyHealthManager : MonoBehaviour
{
  public float enemyHealth = 15f;
  public bool IsBoss;

  private Player _player;
  public AudioClip hurtFx;
  public AudioClip deadFx;
  /// <summary>
  /// Set from enemyHealth in Start and again on every OnEnable.
  /// </summary>
  public float CurrentenemyHealth;
  public bool CanTakeDamage = true;
  public bool WasKilled;
  public bool isHurt;
  public bool EnemyParent;
  private bool isDead;
  /// <summary>
  /// For this many seconds after a hit, isHurt stays true and Damage drops any further hits rather
  /// than queueing them.
  /// </summary>
  public float InvulnerableDuration = 0.05f;

  private Animator anim;
  private SpriteRenderer _spriteRenderer;
  private BoxCollider2D _boxCollider2D;
  private Material _material;
  private EnemyParent _enemyParent;
  public ParticleSystem _particleSystem;
  private ParticleSystem DeadFire;

  protected Color _initialColor;

  private void Awake()
  {
    // The fire is spawned as a child 0.5 units above the enemy, so it moves and deactivates with
    // it; it stays hidden until KillEnemy shows it.
    DeadFire = Instantiate(_particleSystem,
      new Vector3(transform.position.x, transform.position.y + 0.5f, 0f),
      transform.rotation, transform);

    DeadFire.gameObject.SetActive(false);

    anim = GetComponent<Animator>();
    _spriteRenderer = GetComponent<SpriteRenderer>();
    _boxCollider2D = GetComponent<BoxCollider2D>();
    // Unity's material property returns this renderer's own instance, so the tinting in
    // FadeToBlack and DeadDelay affects only this enemy.
    _material = _spriteRenderer.material;
  }

  // Start is called before the first frame update.
  private void Start()
  {
    if (EnemyParent) _enemyParent = GetComponentInParent<EnemyParent>();

    CurrentenemyHealth = enemyHealth;

    if (IsBoss) _player = FindObjectOfType<Player>();
  }

  private void OnEnable()
  {
    // Undoes the black and transparent tint left by the death fades.
    _material.color = new Color(1, 1, 1, 1);

    isDead = false;
    CurrentenemyHealth = enemyHealth;
    gameObject.SendMessage("SetCantHurtPlayer", true);

    if (anim != null) anim.SetBool("Dead", false);
  }

  private void OnDisable()
  {
    _boxCollider2D.enabled = true;
    DeadFire.gameObject.SetActive(false);
    isHurt = false;
    _material.color = new Color(1, 1, 1, 1);
    _spriteRenderer.material.SetFloat("_FlashAmount", 0);
  }

  protected virtual IEnumerator WhiteFlicker()
  {
    for (var i = 0; i < 3; i++)
    {
      _spriteRenderer.material.SetFloat("_FlashAmount", 1);
      yield return new WaitForSeconds(0.05f);
      _spriteRenderer.material.SetFloat("_FlashAmount", 0f);
      yield return new WaitForSeconds(0.05f);
      _spriteRenderer.material.SetFloat("_FlashAmount", 1);
    }

    _spriteRenderer.material.SetFloat("_FlashAmount", 0f);
  }

  private void Damage(float dmg)
  {
    if (CanTakeDamage && !isHurt)
    {
      BetterSoundManager.instance.PlaySoundFx(hurtFx);
      isHurt = true;
      StartCoroutine(WhiteFlicker());

      // The hit subtracts the damage sent; the player's sword sends 20, so 15 health drops to -5.
      CurrentenemyHealth = CurrentenemyHealth - dmg;
      CheckEnemyHelth();

      StartCoroutine(noHurt(InvulnerableDuration));
    }
  }

  protected virtual IEnumerator Flicker(Color initialColor, Color flickerColor, float flickerSpeed)
  {
    if (GetComponent<Renderer>() != null)
    {
      if (!GetComponent<Renderer>().material.HasProperty("_Color")) yield return null;

      for (var i = 0; i < 2; i++)
      {
        GetComponent<Renderer>().material.color = initialColor;
        _spriteRenderer.material.SetFloat("_FlashAmount", 0f);
        yield return new WaitForSeconds(flickerSpeed);
        _spriteRenderer.material.SetFloat("_FlashAmount", 1f);
        GetComponent<Renderer>().material.color = flickerColor;
        yield return new WaitForSeconds(flickerSpeed);
        _spriteRenderer.material.SetFloat("_FlashAmount", 0f);
      }

      GetComponent<Renderer>().material.color = initialColor;
    }
  }

  private IEnumerator noHurt(float wait)
  {
    yield return new WaitForSeconds(wait);
    isHurt = false;
  }

  private void HurtCoolDown()
  {
  }

  private void CheckEnemyHelth()
  {
    // isDead makes sure that later hits below zero start the death sequence only once; OnEnable
    // clears it.
    if (CurrentenemyHealth <= 0 && !isDead)
    {
      _boxCollider2D.enabled = false;
      isDead = true;
      gameObject.SendMessage("SetActive", false);
      gameObject.SendMessage("SetCantHurtPlayer", false);
      // fixedDeltaTime is scaled with timeScale so physics keeps 0.02 s steps of game time;
      // KillEnemy ends the slow-down 0.1 s of game time later.
      Time.timeScale = 0.4f;
      Time.fixedDeltaTime = 0.02f * Time.timeScale;
      KillEnemy();
    }
  }

  public void KillEnemy()
  {
    if (IsBoss)
    {
      // _player is looked up in Start only when IsBoss is set, which matches this check.
      _player.GodMode = true;
    }
    WasKilled = true;
    // Invoke still runs if the enemy is disabled before then.
    Invoke("EndSlowMotion", 0.1f);
    GGCameraShaker.instance.ShakeMe();
    StartCoroutine(BetterSoundManager.instance.PlaySoundFxManyTimes(deadFx, 6f));
    DeadFire.gameObject.SetActive(true);
    StartCoroutine(FadeToBlack());
    StartCoroutine(DeadDelay());
  }

  private void EndSlowMotion()
  {
    Time.timeScale = 1f;
    Time.fixedDeltaTime = 0.02f * Time.timeScale;
  }

  private IEnumerator FadeToBlack()
  {
    float alpha = 1;

    while (alpha > 0)
    {
      // Time.deltaTime is scaled by the 0.4 time scale, so the fade takes about 0.25 s of game
      // time: 1 / 4 per second.
      alpha -= 4 * Time.deltaTime;
      _material.color = new Color(alpha, alpha, alpha, 1f);
      yield return new WaitForEndOfFrame();
    }
  }

  private IEnumerator DeadDelay()
  {
    // WaitForSeconds uses scaled time, so these waits total 0.7 s of game time before the alpha
    // fade, which takes about 0.17 s at 6 per second.
    yield return new WaitForSeconds(0.6f);
    yield return new WaitForSeconds(0.1f);
    float alpha = 1;

    while (alpha > 0)
    {
      alpha -= 6 * Time.deltaTime;
      _material.color = new Color(0, 0, 0, alpha);
      yield return new WaitForEndOfFrame();
    }

    // Deactivating triggers OnDisable, which re-enables the collider and hides the fire, so the
    // enemy is ready to be reused.
    gameObject.SetActive(false);

    if (EnemyParent) _enemyParent.gameObject.SetActive(false);
  }
}

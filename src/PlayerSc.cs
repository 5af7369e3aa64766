/*
 * Controls the player. A press gives an upward impulse, and holding adds force every frame, with
 * the jet sound, particles and fly animation following the press. Trigger contacts with tagged
 * objects add score, start the shield, eat golden fruit or end the game. A shield lasts 8 s and
 * then blinks for up to 4 s more. An unshielded bird hit runs a falling tween that ends in
 * EndGame.
 */
using UnityEngine;
using System.Collections;

public class PlayerSc : MonoBehaviour
{
  public float force;

  public AudioClip jetSnd;
  public AudioClip hitBirdSnd;
  public AudioClip hitBirdBubbleSnd;

  private bool _isApplyingForce;
  private ParticleSystem _particle;
  private GameObject _bubble;
  private bool _isShieldOn;
  private bool _isDead;
  private ParticleSystem _cloudParticles;
  private bool _isCloudParticlesPlaying;
  private AudioSource _jetAudio;
  private AudioSource _generalAudio;
  private Animator _anim;
  private bool _useParticles = true;

  void Start()
  {
    _isShieldOn = false;

    _cloudParticles = GameObject.Find("CloudsParticale").GetComponent<ParticleSystem>();

    _cloudParticles.Stop();
    _isCloudParticlesPlaying = false;

    Transform t = transform.Find("Fart");

    _particle = t.GetComponent<ParticleSystem>();

    _particle.Stop();

    _bubble = transform.Find("Bubble").gameObject;

    // Two sources let the looping jet sound keep playing while hit sounds play as one-shots.
    _jetAudio = gameObject.AddComponent<AudioSource>();
    _jetAudio.loop = true;
    _jetAudio.clip = jetSnd;

    _generalAudio = gameObject.AddComponent<AudioSource>();
    
    _anim = gameObject.GetComponent<Animator>();
  }

  void Update()
  {
    // While paused, the jet effects are stopped every frame and no input is read.
    if (PauseManager.Instance.IsPaused)
    {
      _particle.Stop();
      _jetAudio.Stop();
      return;
    }

    if (GameMain.Instance.GameState != GameMain.enGameStates.Running)
      return;

    if (Input.GetMouseButtonDown(0))
    {
      _isApplyingForce = true;
      // Example: with force 10, the press frame adds 35 here plus 10 below, then 10 per frame
      // while held.
      rigidbody2D.AddForce(Vector3.up * force * 3.5f);

      _jetAudio.Play();
      if (_useParticles)
        _particle.Play();

      _anim.SetBool("Fly", true);
    }
    else if (Input.GetMouseButtonUp(0))
    {
      _isApplyingForce = false;
      _particle.Stop();
      _jetAudio.Stop();

      _anim.SetBool("Fly", false);
    }

    if (_isApplyingForce && !_isDead)
      rigidbody2D.AddForce(Vector3.up * force);

    if (_useParticles)
    {
      // Cloud particles start once when the player drops below -60, placed 10 units ahead on x,
      // and stop when the player rises back above it.
      if (this.transform.position.y < -60)
      {
        if (!_isCloudParticlesPlaying)
        {
          Vector3 pos = _cloudParticles.transform.position;
          pos.x = gameObject.transform.position.x + 10;
          _cloudParticles.transform.position = pos;

          _isCloudParticlesPlaying = true;
          _cloudParticles.Play();
        }
      }
      else if (_isCloudParticlesPlaying)
      {
        _isCloudParticlesPlaying = false;
        _cloudParticles.Stop();
      }
    }

    // Dont let it fly off the screen, bring it on the other side
    if (this.transform.position.y < -91)
    {
      this.transform.position = new Vector3(this.transform.position.x, 115, 0);
    }
    if (this.transform.position.y > 115)
    {
      this.transform.position = new Vector3(this.transform.position.x, -91, 0);
    }
  }

  void OnTriggerEnter2D(Collider2D c)
  {
    if (c.gameObject.CompareTag("Fruit"))
    {
      GameMain.Instance.Score++;
    }
    else if (c.gameObject.CompareTag("Bird"))
    {
      // Disabling the bird's collider makes each bird hit only once. A shield absorbs the hit and
      // stays on.
      c.gameObject.collider2D.enabled = false;
      if (_isShieldOn)
      {
        _generalAudio.PlayOneShot(hitBirdBubbleSnd);
      }
      else
      {
        _generalAudio.PlayOneShot(hitBirdSnd);
        FallAndDie();
      }
    }
    else if (c.gameObject.CompareTag("PowerUp"))
    {
      ActivateShield();
    }
    else if (c.gameObject.CompareTag("GoldenFruit"))
    {
      GameMain.Instance.EatGoldenFruit();
    }
    else if (c.gameObject.CompareTag("BigFruit"))
    {
      Hide();
      LeanTween.delayedCall(2, EndGame);
    }
    else if (c.gameObject.CompareTag("FirstFruit"))
    {
      GameMain.Instance.Score++;
      GameMain.Instance.StartSequences();
    }
  }

  /// <summary>
  /// Stopping both coroutines first means a new power-up restarts the 8 s timer and cancels any
  /// blinking already running.
  /// </summary>
  private void ActivateShield()
  {
    StopCoroutine("ActivateShieldCoro");
    StopCoroutine("DeActivateShieldCoro");

    _isShieldOn = true;
    _bubble.renderer.enabled = true;

    StartCoroutine("ActivateShieldCoro");
  }

  IEnumerator ActivateShieldCoro()
  {
    yield return new WaitForSeconds(8f);
    DeActivateShield();// Put all the effects back to normal.
  }

  public void DeActivateShield()
  {
    StopCoroutine("ActivateShieldCoro");
    StopCoroutine("DeActivateShieldCoro");
    StartCoroutine("DeActivateShieldCoro");
  }

  IEnumerator DeActivateShieldCoro()
  {
    if (_isShieldOn)
    {
      // Each loop takes 0.4 s, so ten loops blink for 4 s. Hits are still absorbed meanwhile, and
      // the loop ends early once _isShieldOn is false.
      int i = 0;
      while (i < 10)
      {
        if (!_isShieldOn) break;

        yield return new WaitForSeconds(0.2f);
        _bubble.renderer.enabled = false;

        yield return new WaitForSeconds(0.2f);
        _bubble.renderer.enabled = true;
        i++;
      }

      _isShieldOn = false;
      _bubble.renderer.enabled = false;
    }
  }

  public bool isShieldOn()
  {
    return _isShieldOn;
  }

  public void SetPlayable(bool val)
  {
    // A kinematic body is not moved by forces, so passing false stops the press and hold forces
    // from moving the player.
    rigidbody2D.isKinematic = !val;
  }

  void FallAndDie()
  {
    GameMain.Instance.Crash();

    _particle.Stop();
    _jetAudio.Stop();
    SetPlayable(false);

    _anim.SetBool("Die", true);

    // Starts from the world point under screen (0, 0), the bottom-left corner, then goes 20 lower
    // and 40 to 59 units left of the player. The player tweens there over 2.2 s, and EndGame runs
    // when the y tween finishes.
    Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3());
    pos.x = transform.position.x - Random.Range(40, 60);
    pos.y -= 20;

    LeanTween.moveX(gameObject, pos.x, 2.2f).setEase(LeanTweenType.linear);
    LeanTween.moveY(gameObject, pos.y, 2.2f).setEase(LeanTweenType.easeInQuad).setOnComplete(EndGame);
  }

  void EndGame()
  {
    _particle.Stop();
    _jetAudio.Stop();
    SetPlayable(false);
    _cloudParticles.Stop();
    GameMain.Instance.GameOver();
  }

  public void Hide()
  {
    renderer.enabled = false;

    StopCoroutine("ActivateShieldCoro");
    StopCoroutine("DeActivateShieldCoro");

    _bubble.renderer.enabled = false;

    _particle.Stop();
    _jetAudio.Stop();
  }

  void OnDestroy()
  {
    // Cancels pending tweens, such as the falling tween whose completion would call EndGame.
    LeanTween.cancel(gameObject);
  }
}

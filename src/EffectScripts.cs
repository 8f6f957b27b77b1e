/*
 * Small Unity behaviours for visual effects and their lifetimes: a global slow-motion toggle,
 * visibility and prop-count notifications, timed or particle-driven destruction and disabling,
 * colour fades and hit flashes, camera shake, scaling, random rotation and an area blast.
 * EffectLibrary loads effect prefabs into a dictionary keyed by name and throttles spawning. Each
 * limited spawn gets an EffectLimiter, whose Awake and OnDestroy keep the shared effectCount equal
 * to the number of live limited effects, and isLimited reads that count along with the time of the
 * last spawn. Several components expose OnPauseGame and OnResumeGame, which shift their deadlines
 * so paused time does not count toward them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/*
 * Description: Solves slomo functions
 */
public static class SloMo
{
  /// <summary>
  /// Raised after every toggle with the resulting time scale, including when neither branch changed
  /// anything.
  /// </summary>
  public static event Action<float> timeFlowChanged;
  
  private const float SLOW_FACTOR = 10f;
    
  /// <summary>
  /// Slowed scale set by the last slow-down; the toggle restores normal speed only while
  /// Time.timeScale still equals it.
  /// </summary>
  private static float newTimeScale;
  
  //
  // Methods
  //
  public static void toggleSlowMotion()
  {
    // Slows down only from exactly normal speed. Example: 1 / 10 gives a time scale of 0.1, and a
    // fixed step of 0.02 becomes 0.002. Physics then still runs about 50 steps per real second, so
    // slowed motion stays smooth.
    if (Time.timeScale == 1f)
    {
      SloMo.newTimeScale = Time.timeScale / SloMo.SLOW_FACTOR;
      Time.timeScale = SloMo.newTimeScale;
      Time.fixedDeltaTime /= SloMo.SLOW_FACTOR;
      Time.maximumDeltaTime /= SloMo.SLOW_FACTOR;
    }
    else if (Time.timeScale == SloMo.newTimeScale)
    {
      // Multiplying by the same factor undoes the division above, returning all three values to
      // what they were before slowing. Any other scale matches neither branch and is left alone.
      Time.timeScale = 1f;
      Time.fixedDeltaTime *= SloMo.SLOW_FACTOR;
      Time.maximumDeltaTime *= SloMo.SLOW_FACTOR;
    }
    if (SloMo.timeFlowChanged != null)
      SloMo.timeFlowChanged(Time.timeScale);
  }
}

/*
 * Description: Key for slomo
 */
public class SloMoDebugKey : MonoBehaviour
{
  
}
/*
 * Description: Does Visibility Tracking
 */
public class VisibilityTracking : MonoBehaviour
{
  /// <summary>
  /// Unity calls these when the renderer starts or stops being seen by cameras; the flag check
  /// makes the event fire only on an actual change.
  /// </summary>
  private void OnBecameVisible()
  {
    if (this.isVisible)
      return;
    this.isVisible = true;
    if (this.isVisibleChangedEvent == null)
      return;
    this.isVisibleChangedEvent(this.isVisible);
  }
  
  private void OnBecameInvisible()
  {
    if (!this.isVisible)
      return;
    this.isVisible = false;
    if (this.isVisibleChangedEvent == null)
      return;
    this.isVisibleChangedEvent(this.isVisible);
  }
  
  public bool isVisible { get; private set; }
  
  public event Action<bool> isVisibleChangedEvent;
}

/*
 * Description: Library for Cubicle prefabs
 */
public class CubicleLibrary : MonoBehaviour
{
  public static UnityEngine.Object[] cubicles;
  
  private void Awake()
  {
    // Must run before any getObject call; every GameObject in a Resources folder named Cubicles
    // becomes a candidate.
    CubicleLibrary.cubicles = Resources.LoadAll("Cubicles", typeof(GameObject));
  }
  
  public static GameObject getObject()
  {
    // Random.Range with int bounds excludes the upper bound, so the index stays in range and each
    // loaded prefab is an equally likely pick; a new instance is returned.
    return (GameObject) UnityEngine.Object.Instantiate(CubicleLibrary.cubicles[UnityEngine.Random.Range(0, CubicleLibrary.cubicles.Length)]);
  }
}

/*
 * Description: Holds a cubicle
 */
public class CubicleScript : MonoBehaviour
{
  public int propCount;
  
  private void Awake()
  {
    // Every direct child counts as one prop.
    this.propCount = this.transform.childCount;
  }
  
  private void propDestroyed()
  {
    // Each call counts down one prop. Destroyed fires on every call that leaves the count at zero
    // or below, not only the first.
    --this.propCount;
    if (this.propCount > 0 || this.Destroyed == null)
      return;
    this.Destroyed(this);
  }
  
  public delegate void DestroyedDispatcher(CubicleScript _cubicle);
  
  public event CubicleScript.DestroyedDispatcher Destroyed;
}

/*
 * Description: Handles camera shakes
 */
public class CameraShake : MonoBehaviour
{
  /// <summary>
  /// Last CameraShake to wake; cleared on destroy so the static call does nothing without a live
  /// camera.
  /// </summary>
  private static CameraShake instance;
  
  private void Awake()
  {
    CameraShake.instance = this;
  }
  
  private void OnDestroy()
  {
    iTween.Stop(this.gameObject);
    CameraShake.instance = null;
  }
  
  public void shake()
  {
    // Both shakes run through iTween on this object for half a second, with an amount of one on
    // each axis.
    iTween.ShakePosition(this.gameObject, Vector3.one, 0.5f);
    iTween.ShakeRotation(this.gameObject, Vector3.one, 0.5f);
  }
  
  public static void shakeCamera()
  {
    // Unity's bool conversion is false for a missing or destroyed component, so the call is then
    // skipped.
    if (!(bool) CameraShake.instance)
      return;
    CameraShake.instance.shake();
  }
}

/*
 * Description: Holds Coin Effects
 */
public class CoinEffects : MonoBehaviour
{
  public static GameObject sparkleEffectPrefab;
  
  public void Awake()
  {
    // The prefab is cached in a static field and loaded once; SparkleEffect shares the same cache.
    if (CoinEffects.sparkleEffectPrefab == null)
      CoinEffects.sparkleEffectPrefab = (GameObject) Resources.Load("SparkleStars/SparkleStars", typeof (GameObject));
    // Spawned 1.7 units above the coin with the prefab's own rotation, and parented so it moves
    // with the coin.
    GameObject sparkle = (GameObject) UnityEngine.Object.Instantiate(CoinEffects.sparkleEffectPrefab, this.transform.position + Vector3.up * 1.7f, CoinEffects.sparkleEffectPrefab.transform.rotation);
    sparkle.transform.parent = this.transform;
    sparkle.GetComponent<ParticleSystem>().particleSystem.startSize = 1.5f;
  }
}

/*
 * Description: Colorify objects
 */
public class Colorify : MonoBehaviour
{
  public Color[] colors;
  private Color colorNew;
  private Color colorOld;
  private int colorIndex;
  private float colorFactorNew;
  private string shaderColorName = "_Color";
  public float timePerColor = 1f;
  private float timeStep = 0.1f;
  private float colorFactorOld = 1f;
  
  private void Start()
  {
    this.colorIndex = 0;
    // Fades start from the material's current colour, so the first fade blends from it to
    // colors[0].
    this.colorOld = this.renderer.material.GetColor(this.shaderColorName);
    if (this.colors.Length > this.colorIndex)
      this.colorNew = this.colors[this.colorIndex];
    this.colorFactorNew = 0.0f;
    this.colorFactorOld = 1f;
    // This is a step per frame, not per second. At 60 frames per second a timePerColor of 1 gives
    // a step of 1/60, so each fade takes about one second; at other frame rates the fade is
    // proportionally longer or shorter.
    this.timeStep = 1f / (60f * this.timePerColor);
  }
  
  private void Update()
  {
    // Stops once every colour has been shown; with an empty array Update changes nothing.
    if (this.colorIndex >= this.colors.Length)
      return;
    if (this.colorFactorNew < 1f)
    {
      this.colorFactorNew += this.timeStep;
      this.colorFactorOld = 1f - this.colorFactorNew;
      // Linear blend of the old and new colour per channel, alpha included. Example: after 30
      // steps of 1/60 the factor is 0.5, which gives the midpoint.
      Color color = new Color(this.colorFactorNew * this.colorNew.r + this.colorFactorOld * this.colorOld.r, this.colorFactorNew * this.colorNew.g + this.colorFactorOld * this.colorOld.g, this.colorFactorNew * this.colorNew.b + this.colorFactorOld * this.colorOld.b, this.colorFactorNew * this.colorNew.a + this.colorFactorOld * this.colorOld.a);
      this.renderer.material.SetColor(this.shaderColorName, color);
    }
    else
    {
      // When a fade completes, its target becomes the start of the next one. Past the last entry
      // colorNew keeps its value, and the check at the top ends all updates.
      ++this.colorIndex;
      this.colorOld = this.colorNew;
      if (this.colors.Length > this.colorIndex)
        this.colorNew = this.colors[this.colorIndex];
      this.colorFactorNew = 0.0f;
      this.colorFactorOld = 1f;
    }
  }
}

/*
 * Description: Destroys particle system after some time
 */
public class DestroyParticleSystemAfterTime : MonoBehaviour
{
  public float destroyTime = 1.01f;
  
  private void Start()
  {
    this.StartCoroutine(this.wait(this.destroyTime));
  }
  
  private IEnumerator wait(float time)
  {
    // WaitForSeconds uses scaled time, so slow motion stretches the wait; after destroying,
    // DamageParticles is told one emitter is gone.
    yield return new WaitForSeconds(time);
    UnityEngine.Object.Destroy(this.gameObject);
    DamageParticles.removeActiveEmmiter();
  }
}

/*
 * Description: Destroys object after some time
 */
public class DestroyThisTimed : MonoBehaviour
{
  public float destroyTime = 5f;
  
  private void Start()
  {
    UnityEngine.Object.Destroy(this.gameObject, this.destroyTime);
  }
}

/*
 * Description: Destroys object after its alive time
 */
public class DieAfter : MonoBehaviour
{
  public float m_aliveTime = 0.3f;
  private float m_dieTime;
  
  private void Start()
  {
    // Deadline in scaled game time; the object is destroyed on the first frame after it has
    // passed.
    this.m_dieTime = Time.time + this.m_aliveTime;
  }
  
  private void Update()
  {
    if (Time.time <= this.m_dieTime)
      return;
    UnityEngine.Object.Destroy(this.gameObject);
  }
}

/*
 * Description: Destroys object after some time passes
 */
public class DieWithDelayComponent : MonoBehaviour
{
  public float dieDelay = 2f;
  protected float timeToDie;
  protected bool paused;
  
  public void Awake()
  {
    // Set once in Awake, so the delay counts from creation.
    this.timeToDie = Time.time + this.dieDelay;
    this.paused = false;
  }
  
  public void OnPauseGame()
  {
    this.paused = true;
  }

  public void OnResumeGame()
  {
    this.paused = false;
  }
  
  private void Update()
  {
    if (this.paused)
    {
      // While paused, each frame's deltaTime is added to the deadline so paused frames do not
      // count toward it.
      this.timeToDie += Time.deltaTime;
    }
    else
    {
      if (Time.time < this.timeToDie)
        return;
      UnityEngine.Object.Destroy(this.gameObject);
    }
  }
}

/*
 * Description: Disables object when its particle system is complete
 */
public class DisableAfterParticleSystemComplete : MonoBehaviour
{
  private ParticleSystem m_particles;
  
  private void Start()
  {
    this.m_particles = this.gameObject.GetComponent<ParticleSystem>();
  }
  
  private void Update()
  {
    // IsAlive stays true while the system emits or has particles left, so the object is disabled
    // only after the last particle dies. A ParticleSystem on the same object is required.
    if (this.m_particles.IsAlive())
      return;
    this.gameObject.SetActive(false);
  }
}

/*
 * Description: Disables object after specified amount of time
 */
public class DisableWithDelayComponent : MonoBehaviour
{
  public float disableDelay = 0.02f;
  protected float timeToDisable;
  protected bool paused;
  
  public void OnEnable()
  {
    // Reset on every enable, so a reused object gets the full delay each time it is shown.
    this.timeToDisable = Time.time + this.disableDelay;
    this.paused = false;
  }
  
  public void OnPauseGame()
  {
    this.paused = true;
  }
  
  public void OnResumeGame()
  {
    this.paused = false;
  }
  
  private void Update()
  {
    if (this.paused)
    {
      this.timeToDisable += Time.deltaTime;
    }
    else
    {
      if (Time.time < this.timeToDisable)
        return;
      this.gameObject.SetActive(false);
    }
  }
}

/*
 * Description: Hold Effect Library
 */
public class EffectLibrary : MonoSingleton<EffectLibrary>
{
  public Dictionary<string, UnityEngine.Object> effects;
  /// <summary>
  /// Minimum seconds between limited spawns; zero turns the time check off.
  /// </summary>
  private static float minTime;
  private static float previousTime;
  /// <summary>
  /// Cap on live limited effects; zero or less turns the count check off.
  /// </summary>
  public static int maxCount;
  private static Transform smokeObject;
  private static ParticleEmitter smokeEmiter;
  private static Transform explosionTransform;
  private static ParticleEmitter[] explosionEmiter;
  /// <summary>
  /// Number of live objects carrying an EffectLimiter, maintained by that component.
  /// </summary>
  public static int effectCount = 0;
  
  public void Awake()
  {
    // Smoke and explosion objects are created once and kept in static fields, so later
    // EffectLibrary instances reuse them instead of making new ones.
    if (EffectLibrary.smokeObject == null)
    {
      GameObject prefab = Resources.Load("Effects2/Smoke2") as GameObject;
      GameObject smoke = (GameObject) UnityEngine.Object.Instantiate(prefab);
      EffectLibrary.smokeObject = smoke.transform;
      EffectLibrary.smokeEmiter = smoke.GetComponentInChildren<ParticleEmitter>();
    }
    if (EffectLibrary.explosionTransform == null)
    {
      // Devices above performance tier 1 get the larger explosion.
      GameObject prefab = !(TheDevice.performanceTier > 1) ? Resources.Load("Effects2/Explosion2") as GameObject : Resources.Load("Effects2/ExplosionLarge") as GameObject;
      GameObject explosion = (GameObject) UnityEngine.Object.Instantiate(prefab);
      EffectLibrary.explosionTransform = explosion.transform;
      EffectLibrary.explosionEmiter = explosion.GetComponentsInChildren<ParticleEmitter>();
    }
    this.effects = new Dictionary<string, UnityEngine.Object>();
    // Effects are keyed by prefab name; Dictionary.Add throws if two prefabs share a name.
    foreach (UnityEngine.Object prefab in Resources.LoadAll("Effects", typeof (GameObject)))
      this.effects.Add(prefab.name, prefab);
    // Tier 1 devices get low-detail replacements and turn on both spawn limits. On other tiers the
    // limits keep their current values, zero by default, which disables them.
    if (TheDevice.performanceTier == 1)
    {
      this.replaceWithLowItems();
      EffectLibrary.maxCount = 10;
      EffectLibrary.minTime = 0.3f;
    }
    PowerupFreeze.InitPlane();
  }
  
  public static GameObject getObject(string _name, Vector3 _position, Quaternion _rotation, bool overrideLimits = false)
  {
    // Returns null when throttled, so callers must check the result. With overrideLimits the spawn
    // bypasses both checks and gets no EffectLimiter, so it is not counted.
    if (!overrideLimits && isLimited())
      return null;

    UnityEngine.Object prefab;
    MonoSingleton<EffectLibrary>.Instance.effects.TryGetValue(_name, out prefab);
    GameObject effect = (GameObject) UnityEngine.Object.Instantiate(prefab, _position, _rotation);
    if (!overrideLimits)
      effect.AddComponent<EffectLimiter>();
    // Recorded for every spawn, overriding ones included, so an overriding spawn also delays the
    // next limited one.
    EffectLibrary.previousTime = Time.time;
    return effect;
  }
  public static GameObject getObject(string _name, Vector3 _position, bool overrideLimits = false)
  {
    if (!overrideLimits && isLimited())
      return null;

    UnityEngine.Object entry;
    MonoSingleton<EffectLibrary>.Instance.effects.TryGetValue(_name, out entry);
    GameObject prefab = (GameObject) entry;
    // Unlike the overload above, this one uses the prefab's own rotation.
    GameObject effect = (GameObject) UnityEngine.Object.Instantiate(prefab, _position, prefab.transform.rotation);
    if (!overrideLimits)
      effect.AddComponent<EffectLimiter>();
    EffectLibrary.previousTime = Time.time;
    return effect;
  }
  
  private void replaceWithLowItems()
  {
    // Only names already loaded from Effects are replaced; low prefabs with no matching name are
    // ignored.
    foreach (UnityEngine.Object lowPrefab in Resources.LoadAll("EffectsLow", typeof (GameObject)))
    {
      if (this.effects.ContainsKey(lowPrefab.name))
      {
        this.effects.Remove(lowPrefab.name);
        this.effects.Add(lowPrefab.name, lowPrefab);
      }
    }
    // Frees assets that are no longer referenced, such as the replaced full-detail prefabs.
    Resources.UnloadUnusedAssets();
  }

  /// <summary>
  /// Moves the one shared smoke emitter and emits a burst, so no object is created per call; Awake
  /// must have run first.
  /// </summary>
  public static void CreateSmoke(Vector3 position)
  {
    smokeObject.position = position;
    smokeEmiter.Emit();
  }
  public static void CreateExplosion(Vector3 position)
  {
    explosionTransform.position = position;
    for (int index = 0; index < explosionEmiter.Length; ++index)
      explosionEmiter[index].Emit();
  }
  
  private static bool isLimited()
  {
    // Example with the tier 1 values: a spawn at 10.0 blocks limited spawns until Time.time passes
    // 10.3. Because the count must exceed 10, an eleventh live limited effect can still spawn,
    // after which spawning stops until one is destroyed.
    return isLimitedBytime () || maxCount > 0 && effectCount > maxCount;
  }
  
  private static bool isLimitedBytime()
  {
    if (minTime == 0f || Time.time > minTime + previousTime)
      return false;
    return true;
  }
}

/*
 * Description: Limits effects
 */
public class EffectLimiter : MonoBehaviour
{
  /// <summary>
  /// Counts itself into effectCount while alive, which is the count isLimited reads.
  /// </summary>
  private void Awake()
  {
    EffectLibrary.effectCount++;
  }
  
  private void OnDestroy()
  {
    EffectLibrary.effectCount--;
  }
}

/*
 * Description: Controls particle emitter
 */
public class EmitterController : MonoBehaviour
{
  private void StartEmitting()
  {
    this.particleEmitter.emit = true;
  }
  
  private void StopEmitting()
  {
    this.particleEmitter.emit = false;
  }
}

/*
 * Description: Destroys object when its particles are done
 */
public class ParticleSystemAutoDestruct : MonoBehaviour
{
  private ParticleSystem particles;
  
  private void Awake()
  {
    this.particles = this.transform.particleSystem;
  }
  
  private void Update()
  {
    // Destroys the object once emission has finished and no particles remain; DamageParticles is
    // then told one emitter is gone.
    if (this.particles.IsAlive())
      return;
    UnityEngine.Object.Destroy(this.gameObject);
    DamageParticles.removeActiveEmmiter();
  }
}

/// <summary>
/// Same sparkle as CoinEffects but with serialized height and size, and skipped on performance tier
/// 1 and on Android.
/// </summary>
public class SparkleEffect : MonoBehaviour
{
  [SerializeField]
  private float upwardsModifier;
  [SerializeField]
  private float startSize = 1.5f;

  public void Awake()
  {
    if (TheDevice.performanceTier == 1 || Application.platform == RuntimePlatform.Android)
      return;
    if (CoinEffects.sparkleEffectPrefab == null)
      CoinEffects.sparkleEffectPrefab = (GameObject) Resources.Load("SparkleStars/SparkleStars", typeof (GameObject));
    GameObject sparkle = (GameObject) UnityEngine.Object.Instantiate(CoinEffects.sparkleEffectPrefab, this.transform.position + Vector3.up * this.upwardsModifier, CoinEffects.sparkleEffectPrefab.transform.rotation);
    sparkle.transform.parent = this.transform;
    sparkle.GetComponent<ParticleSystem>().particleSystem.startSize = this.startSize;
  }
}

/*
 * Description: Flash prop when hit
 */
public class Flasher : MonoBehaviour
{
  /// <summary>
  /// Seconds a flash lasts before flashBack restores m_color.
  /// </summary>
  private float m_changeColorBackToNormalTime = 0.15f;
  protected Renderer m_renderer;
  /// <summary>
  /// Resting colour the renderer returns to after a flash.
  /// </summary>
  private Color m_color;

  public Color getNonFlashingColor()
  {
    return this.m_color;
  }
  public void setNonFlashingColor(Color _color)
  {
    this.m_color = _color;
  }

  public void setRenderer(Renderer _renderer)
  {
    // A null argument keeps the current renderer; the resting colour is then read from whichever
    // renderer is set.
    if (_renderer != null)
      this.m_renderer = _renderer;
    if (!(this.m_renderer != null))
      return;
    this.m_color = this.m_renderer.material.color;
  }
  
  protected virtual void getRenderer()
  {
    // If several children carry the CharacterModel tag, the last one wins; with none, the object's
    // own renderer is used.
    for (int index = 0; index < this.gameObject.transform.childCount; ++index)
    {
      if (this.gameObject.transform.GetChild(index).tag == "CharacterModel")
        this.m_renderer = this.gameObject.transform.GetChild(index).GetComponentInChildren<Renderer>();
    }
    if (!(this.m_renderer == null))
      return;
    this.m_renderer = this.renderer;
  }
  
  public void flash()
  {
    if (this.m_renderer == null)
      return;
    this.m_renderer.material.color = Color.white;
    // Coroutines cannot start on an inactive object. In that case no restore is scheduled, and the
    // white stays until flashBackNow or a later flash restores it.
    if (!this.gameObject.activeSelf)
      return;
    this.StartCoroutine(this.flashBack(this.m_changeColorBackToNormalTime));
  }
  
  public void flashWithColor(Color _color)
  {
    if (this.m_renderer == null)
      return;
    // Halfway blend between the resting colour and the given one, with alpha 1. Example: resting
    // (1,0,0) with blue gives (0.5,0,0.5).
    this.m_renderer.material.color = new Color(0.5f * this.m_color.r + 0.5f * _color.r, 0.5f * this.m_color.g + 0.5f * _color.g, 0.5f * this.m_color.b + 0.5f * _color.b);
    if (!this.gameObject.activeSelf)
      return;
    this.StartCoroutine(this.flashBack(this.m_changeColorBackToNormalTime));
  }
  
  /// <summary>
  /// Each flash starts its own restore, so overlapping flashes each put m_color back when their
  /// delay ends; if the object was deactivated in the meantime, the restore is skipped.
  /// </summary>
  public IEnumerator flashBack(float _delayTime)
  {
    yield return new WaitForSeconds(_delayTime);
    if (this.gameObject.activeSelf)
      this.m_renderer.material.color = this.m_color;
  }
  
  public void flashBackNow()
  {
    if (!this.gameObject.activeSelf || !(this.m_renderer != null) || !(this.m_renderer.material != null))
      return;
    this.m_renderer.material.color = this.m_color;
  }
}

/*
 * Description: Area impact that damages and pushes nearby objects
 */
public class NukeImpact1 : MonoBehaviour{
  [SerializeField]
  private string audioEffectName = "Explosion";
  [SerializeField]
  private float minAreaDamage;
  [SerializeField]
  private float maxAreaDamage = 300f;
  [SerializeField]
  private float areaImpactForce = 36f;
  [SerializeField]
  private float areaUpwardsModifier = 1f;
  [SerializeField]
  private float minTime = 0.3f;
  [SerializeField]
  private float maxTime = 0.6f;
  [SerializeField]
  private float radius = 15f;
  [SerializeField]
  private bool affectFrenzyBuildUp;
  private int impactCollisionMask = 1073152;
  private float maxDistance;

  private void Awake()
  {
    if (TheDevice.performanceTier == 1)
      this.impactCollisionMask = 1056768;
    // Squared radius, because distances below are measured as squared magnitudes.
    this.maxDistance = this.radius * this.radius;
    GameModule.gameEnded += this.onGameEnded;
    // The blast applies as soon as the component wakes.
    this.impact();
  }
  
  private void Start()
  {
    Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, this.audioEffectName));
  }
  
  private void impact()
  {
    foreach (Collider collider in Physics.OverlapSphere(this.transform.position, this.radius, this.impactCollisionMask))
    {
      // The blast's own collider is skipped.
      if (collider != this.collider)
      {
        float sqrDistance = (this.transform.position - collider.transform.position).sqrMagnitude;
        if (collider.gameObject.name == "--Door")
        {
          // Objects named --Door use a delay just past maxTime, so they are hit after every other
          // target.
          this.StartCoroutine(this.AffectDamageAndForce(this.maxTime + 0.1f, collider, this.getDamage(sqrDistance)));
          this.StartCoroutine(this.DestroyThis());
        }
        else
        {
          this.StartCoroutine(this.AffectDamageAndForce(this.getTime(sqrDistance), collider, this.getDamage(sqrDistance)));
          this.StartCoroutine(this.DestroyThis());
        }
      }
    }
    // Also started when nothing was hit, so an empty blast is removed too.
    this.StartCoroutine(this.DestroyThis());
  }

  private void removeBuildup(GameObject _gameObject)
  {
    PropHealth health = _gameObject.GetComponentInChildren<PropHealth>();
    if (!(health != null))
      return;
    health.affectBuildUp = false;
  }
  /// <summary>
  /// Both lerps use a ratio of squared distances, so delay and damage change faster toward the
  /// edge; Mathf.Lerp clamps the ratio to 0–1. Example with the defaults at half the radius: the
  /// ratio is 0.25, the delay is 0.3 + 0.25 × 0.3 = 0.375 s, and the damage is 300 − 0.25 × 300 =
  /// 225.
  /// </summary>
  private float getTime(float _distance)
  {
    return Mathf.Lerp(this.minTime, this.maxTime, _distance / this.maxDistance);
  }
  private float getDamage(float _distance)
  {
    return Mathf.Lerp(this.maxAreaDamage, this.minAreaDamage, _distance / this.maxDistance);
  }
  
  private IEnumerator AffectDamageAndForce(float _delay, Collider _target, float damage)
  {
    // The target may be destroyed, disabled or lose its rigidbody during the delay, so all three
    // are checked again. Damage and force go to the rigidbody's object, not the collider's.
    yield return new WaitForSeconds(_delay);
    if (_target != null && _target.enabled && _target.attachedRigidbody != null)
    {
      GameObject targetObject = _target.attachedRigidbody.gameObject;
      if (targetObject.activeSelf)
      {
        // Clearing affectBuildUp keeps props destroyed by this blast from adding to Frenzy's
        // buildup.
        if (!this.affectFrenzyBuildUp)
          this.removeBuildup(targetObject);
        AbstractHealth _health = targetObject.GetComponent<AbstractHealth>();
        if (_health != null)
        {
          // Damage is negated and rounded, so 224.6 removes 225 health. Push force is added only
          // on tiers other than 1, and only if the target survived.
          _health.changeHealthBy(Mathf.RoundToInt(-damage));
          if (TheDevice.performanceTier != 1 && _health.isAlive)
            targetObject.rigidbody.AddExplosionForce(DamagePoint.getForce(targetObject.rigidbody, this.areaImpactForce), this.transform.position, this.radius, this.areaUpwardsModifier, ForceMode.Impulse);
        }
        else if (TheDevice.performanceTier != 1)
          targetObject.rigidbody.AddExplosionForce(DamagePoint.getForce(targetObject.rigidbody, this.areaImpactForce), this.transform.position, this.radius, this.areaUpwardsModifier, ForceMode.Impulse);
      }
    }
  }
  
  private void onGameEnded()
  {
    // Stops pending hits so none land after the game ends.
    this.StopAllCoroutines();
    UnityEngine.Object.Destroy(this.gameObject);
  }
  
  private void OnDestroy()
  {
    // Unsubscribes from the static event so it stops calling a destroyed component.
    GameModule.gameEnded -= this.onGameEnded;
  }
  
  private IEnumerator DestroyThis()
  {
    // Started once per hit plus once after the loop. The first to finish destroys the blast
    // maxTime + 2 s after impact, later than the latest delayed hit at maxTime + 0.1 s.
    yield return new WaitForSeconds(this.maxTime + 2f);
    UnityEngine.Object.Destroy(this.gameObject);
  }
}

/*
 * Description: Animation for 3d mesh
 */
public class PlayAnimationAndDie : MonoBehaviour
{
  public GameObject m_gameObject;
  public AnimationClip m_animation;
  protected bool m_paused;
  protected float m_pausedTime;
  protected float m_timeToDie;

  public void OnPauseGame()
  {
    this.m_paused = true;
    this.m_pausedTime = Time.time;
  }
  
  public void OnResumeGame()
  {
    // The paused span is added to the deadline. Example: deadline 12, paused at 10 and resumed at
    // 13 gives a new deadline of 15.
    this.m_timeToDie += Time.time - this.m_pausedTime;
    this.m_paused = false;
  }
  
  private void Start()
  {
    // With either field unset, m_timeToDie stays zero and Update destroys the object once
    // Time.time is above zero.
    if (this.m_gameObject == null || this.m_animation == null)
      return;
    this.m_gameObject.animation.Play(this.m_animation.name);
    this.m_timeToDie = Time.time + this.m_gameObject.animation[this.m_animation.name].length;
  }
  
  private void Update()
  {
    if (this.m_paused)
      return;
    if (this.m_timeToDie < Time.time)
      UnityEngine.Object.Destroy(this.gameObject);
  }
}

/*
 * Description: Provides values for rotating props
 */
public class RandomRotation : MonoBehaviour
{
  public GameObject m_spriteObject;
  public bool rotateX;
  public bool rotateY;
  public bool rotateZ;
  
  private void Start()
  {
    if (this.m_spriteObject == null)
      this.m_spriteObject = this.gameObject;
    // Axes that are not selected keep their current local angle.
    float x = this.m_spriteObject.transform.localEulerAngles.x;
    float y = this.m_spriteObject.transform.localEulerAngles.y;
    float z = this.m_spriteObject.transform.localEulerAngles.z;
    if (this.rotateX)
      x = UnityEngine.Random.Range(0.0f, 360f);
    if (this.rotateY)
      y = UnityEngine.Random.Range(0.0f, 360f);
    if (this.rotateZ)
      z = UnityEngine.Random.Range(0.0f, 360f);
    this.m_spriteObject.transform.localEulerAngles = new Vector3(x, y, z);
  }
}

/*
 * Description: Scales size to number
 */
public class ScaleToSize : MonoBehaviour
{
  public GameObject spriteObject;
  public float scaleTime = 2f;
  public float startScaleAfter;
  public float targetScale = 0.5f;
  private Vector3 sizeStep;
  private bool scaleBigger;
  private Vector3 originalScale;
  private float startTime;
  protected bool paused;
  
  public void Awake()
  {
    this.originalScale = this.spriteObject.transform.localScale;
    // Per-second change equals the original scale divided by scaleTime. Example: a scale of 1 and
    // a scaleTime of 2 give 0.5 per second, so reaching the default target of 0.5 takes one
    // second.
    this.sizeStep = this.originalScale / this.scaleTime;
    
    // Direction depends only on whether targetScale is above 1, so the target is treated as an
    // absolute scale compared with the x component.
    if (this.targetScale > 1f)
      this.scaleBigger = true;
  }
  
  public void Start()
  {
    this.startTime = Time.time + this.startScaleAfter;
  }
  
  public void Update()
  {
    if (this.paused)
      return;
    if (Time.time < this.startTime)
      return;
    if (!this.scaleBigger)
    {
      // Only x is compared, but all axes move together, and the last step can pass the target by
      // one frame's change. deltaTime is capped at 0.3 so a long frame cannot jump far.
      if (this.spriteObject.transform.localScale.x > this.targetScale)
        this.spriteObject.transform.localScale -= this.sizeStep * Mathf.Clamp(Time.deltaTime, 0.0f, 0.3f);
    }
    else if (this.spriteObject.transform.localScale.x < this.targetScale)
      this.spriteObject.transform.localScale += this.sizeStep * Mathf.Clamp(Time.deltaTime, 0.0f, 0.3f);
  }
  
  public void OnPauseGame()
  {
    this.paused = true;
    // Pushes the start time back by one frame's deltaTime; Update then does nothing until
    // OnResumeGame clears paused.
    this.startTime += Time.deltaTime;
  }
  
  public void OnResumeGame()
  {
    this.paused = false;
  }
}

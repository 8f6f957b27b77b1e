/*
 * Fires pooled projectiles toward a target, with random spread in the start point and flight time.
 * While enabled, it also fires a decorative shot straight ahead every 0.01 to 0.04 seconds. A
 * shell particle effect plays only while the component is enabled, and only on devices whose
 * performance tier is above 1.
 */
using UnityEngine;

public class ProjectileLauncher : MonoBehaviour
{
    private ProjectilePool m_pool;
    public  float maxDistance = CapsuleCastDamagePoint.maxLength;
    public  float maxTime = CapsuleCastDamagePoint.flyTime;

    private float lastTime;
    private float minDelay = 0.001f;

    private ParticleSystem shellEmiter;
    public GameObject muzzle;

    void Awake()
    {
        m_pool = gameObject.AddComponent<ProjectilePool>();
        if (TheDevice.performanceTier > 1)
            shellEmiter = gameObject.GetComponentInChildren<ParticleSystem>();
    }

    void OnEnable()
    {
        if (shellEmiter != null)
            shellEmiter.Play();
    }

    void OnDisable()
    {
        if (shellEmiter != null)
            shellEmiter.Stop();
    }

    public void shootProjectile(Vector3 target, float time)
    {
        // Aims 2 units below the given target.
        target += Vector3.up * -2;
        // The start point is jittered within a 0.4-unit sphere and the time by -0.1 to +0.2
        // seconds, so a time of 0.5 becomes 0.4 to 0.7.
        m_pool.shootProjectile(transform.position + Random.insideUnitSphere * 0.4f, target, time + Random.Range(-0.1f, 0.2f));
        if (muzzle != null)
        {
            if (!muzzle.activeSelf)
                muzzle.SetActive(true);
        }
    }

    public void shootFake()
    {
        // The fake target lies 4 units short of maxDistance ahead, is scattered within 2 units,
        // and is reached in maxTime.
        shootProjectile(transform.position + transform.forward * (maxDistance - 4) + Random.insideUnitSphere * 2, maxTime);
    }

    void Update()
    {
        if (enabled)
        {
            // minDelay starts at 0.001 with lastTime at 0, so the first shot usually fires on the
            // first Update.
            if (lastTime + minDelay < Time.time)
            {
                minDelay = Random.Range(0.01f, 0.04f);
                lastTime = Time.time;
                shootFake();
            }
        }
    }
}

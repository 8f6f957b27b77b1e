/*
 * Preloads 30 projectile copies from a resource prefab under a parent object placed far away, then
 * hands them out in round-robin order. Each shot takes the oldest copy from the queue and puts it
 * straight back at the end, so the queue never shrinks, and a projectile still in flight is reused
 * after 30 more shots.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectilePool : MonoBehaviour
{
    [SerializeField]
    private GameObject prefab;
    private GameObject projectileParent;
    private Queue<Projectile> projectiles;
    private int projektileCount = 30;
    public int queuelength;
    void Awake()
    {
        prefab = Resources.Load("MeleeWeapons/Minigun/Projectile/Projectile") as GameObject;
        projectiles = new Queue<Projectile>(projektileCount);
        projectileParent = new GameObject("projectiles");
        projectileParent.transform.position = new Vector3(-99999, -9999, -9999);
        loadProjectiles();
    }
    void loadProjectiles()
    {
        for (int i = 0; i < projektileCount; i++)
        {
            GameObject elem = Object.Instantiate(prefab) as GameObject;
            elem.transform.parent = projectileParent.transform;
            projectiles.Enqueue(elem.GetComponent<Projectile>());
        }
    }
    public void shootProjectile(Vector3 _from, Vector3 _to, float time)
    {
        Projectile p = projectiles.Dequeue();
        // Re-enqueuing before shoot keeps the count at 30, so Dequeue always has an element.
        projectiles.Enqueue(p);
        p.shoot(_from, _to, time);
    }

    void Update()
    {
        // queuelength only mirrors the count for the inspector and stays at 30.
        queuelength = projectiles.Count;
    }

    void OnDestroy()
    {
        if (projectileParent != null)
        {
            // Destroying the parent also destroys every pooled projectile parented under it.
            Object.Destroy(projectileParent);
        }
        projectileParent = null;
    }

}

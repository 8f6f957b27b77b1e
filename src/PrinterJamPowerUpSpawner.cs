/*
 * Drops a powerup after a first random delay, then keeps re-arming a one-shot timer, moving to a
 * new random spot and playing an appear sound on each drop, until the game exits or the object is
 * destroyed.
 */
using UnityEngine;

public class PrinterJamPowerUpSpawner : PowerupSpawner
{
    private Vector3 randomPositon;
    private Timer m_timer;

    protected override void Start()
    {
        GameModule.exitGame += OnGameEnd;
        m_timer = Timer.create();
        m_timer.setTimer(Random.Range(5, 15), spawn, false);
        transform.position = Vector3.zero + getRandomPosition();
    }

    void OnGameEnd()
    {
        m_timer.destroy();
        GameModule.exitGame -= OnGameEnd;
    }

    void OnDestroy()
    {
        GameModule.exitGame -= OnGameEnd;
        if (m_timer != null) { m_timer.destroy(); }
    }

    void spawn()
    {
        dropItem();
        Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, "PowerupAppear"));
        transform.position = getRandomPosition();
        m_timer.setTimer(Random.Range(15, 20), spawn, false);
    }

    private Vector3 getRandomPosition()
    {
        // Integer Random.Range excludes its maximum, so x and z are whole numbers from 0 to 8,
        // while y keeps whatever the field already held.
        randomPositon.x = Random.Range(0, 9);
        randomPositon.z = Random.Range(0, 9);
        return randomPositon;
    }
}

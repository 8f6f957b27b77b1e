/*
 * Eases an audio source's pitch and volume toward targets set by callers, once per frame, and
 * starts or stops playback as the volume crosses zero. setTargetPitch and fadeTo only store
 * targets; Update does all the work.
 */
using UnityEngine;

public class CustomChainSawAudio : MonoBehaviour
{
    public static float idlePitch = 0.3f;
    public static float lowPitchValue = 1f;
    public static float highPicth = 1.2f;

    public static float maxVolume = 0.8f;
    public static float minVolume;

    private AudioSource m_audioSource;

    public float targetPitch;

    private float currentPitch;
    private float additionSpeed = 1.7f;

    public float targetVolume;
    public float currentVolume;
    private float volumeAddition = 1f;
    private void Awake()
    {
        m_audioSource = GetComponent<AudioSource>();
    }

    public void setTargetPitch(float _pitch)
    {
        targetPitch = _pitch;
    }

    public void fadeTo(float target)
    {
        targetVolume = target;
    }

    void Update()
    {
        // Pitch moves 1.7 per second and is clamped at the target so it can't overshoot, e.g. 0.3
        // to 1.2 takes about 0.53 s. The source's pitch is written only while the two values
        // differ.
        if (targetPitch != currentPitch)
        {
            if (targetPitch < currentPitch)
            {
                currentPitch -= Time.deltaTime * additionSpeed;
                if (targetPitch > currentPitch)
                {
                    currentPitch = targetPitch;
                }
            }
            else
            {
                currentPitch += Time.deltaTime * additionSpeed;
                if (targetPitch < currentPitch)
                {
                    currentPitch = targetPitch;
                }
            }
        
            m_audioSource.pitch = currentPitch;
        }

        // Volume moves 1 per second in the same way, e.g. 0 to 0.8 takes 0.8 s.
        if (targetVolume != currentVolume)
        {
            if (targetVolume < currentVolume)
            {
                currentVolume -= Time.deltaTime * volumeAddition;
                if (targetVolume > currentVolume)
                {
                    currentVolume = targetVolume;
                }
            }
            else
            {
                currentVolume += Time.deltaTime * volumeAddition;
                if (targetVolume < currentVolume)
                {
                    currentVolume = targetVolume;
                }
            }
            
            // With global volume at 0, the volume is held at 0 every frame, which also stops
            // playback. Because it then stays below a positive target, this block keeps running.
            if (AudioController.GetGlobalVolume() == 0f)
            {
                currentVolume = 0f;
            }
            
            m_audioSource.volume = currentVolume;

            // Playback follows the volume: it stops at exactly 0 and restarts as soon as the
            // volume rises above 0.
            if (m_audioSource.isPlaying && currentVolume == 0)
            {
                m_audioSource.Stop();
            }
            else if (!m_audioSource.isPlaying && currentVolume > 0)
            {
                m_audioSource.Play();
            }
        }
    }

    public void destroy()
    {
        Destroy(this.gameObject);
    }
    
}

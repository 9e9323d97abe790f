/*
 * Rotates its GameObject in fixed angle steps of alphaX, alphaY, alphaZ degrees while playing.
 * Play, Stop or IsPlaying switch it on and off, and Start begins playback when playOnStart is set.
 */
using UnityEngine;

public class AnimationStepRotation : MonoBehaviour
{
    [Range(-360f, 360f)]
    public float alphaX, alphaY, alphaZ;

    [Range(0.001f, 1f)]
    public float deltaTime;

    public bool playOnStart;

    bool isPlaying;
    float counterTime;

    public bool IsPlaying
    {
        get
        {
            return isPlaying;
        }
        set
        {
            if (isPlaying != value)
            {
                if (isPlaying = value)
                {
                    Play();
                }
                else
                {
                    Stop();
                }
            }
        }
    }

    public void Play()
    {
        if (!isPlaying)
        {
            isPlaying = true;
            counterTime = 0f;
        }
    }

    public void Stop()
    {
        isPlaying = false;
    }

    void Update()
    {
        if (isPlaying)
        {
            counterTime += Time.deltaTime;

            // With deltaTime 0.1 and 0.04 s frames the total runs 0.04, 0.08, 0.12, so the step
            // lands on the third frame and the reset drops the 0.02 excess.
            if (counterTime > deltaTime)
            {
                counterTime = 0f;
                transform.Rotate(alphaX, alphaY, alphaZ);
            }
        }
    }

    void Start()
    {
        if (playOnStart)
        {
            Play();
        }
    }
}

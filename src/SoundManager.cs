/*
 * Plays clips by resource name through a single AudioSource, which is added on the first play and
 * then reused, so a new clip cuts off one still playing.
 */
using UnityEngine;

public class SoundManager : LMMonoSingleton<SoundManager>
{
    /// <summary>
    /// Plays the named clip.
    /// </summary>
    public void cbb(string clipName)
    {
        AudioSource _source = GetComponent<AudioSource>();
        if (_source == null)
        {
            _source = gameObject.AddComponent<AudioSource>();
        }
        _source.clip = Resources.Load<AudioClip>(clipName);
        _source.Play();
    }
}

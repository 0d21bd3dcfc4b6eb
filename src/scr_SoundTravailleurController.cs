/*
 * Plays a random happy clip whenever the object's scr_AnimationPS reaches a new index listed in
 * indexHappy. It remembers the last index it played for, so each listed index plays only once in a
 * row.
 */
using UnityEngine;
using System.Collections.Generic;

public class scr_SoundTravailleurController : MonoBehaviour
{
    public List<AudioClip> Happy;
    public List<int> indexHappy;

    /// <summary>
    /// Starts at 0 and is updated only when a sound plays, so unlisted indices are re-checked every
    /// tick.
    /// </summary>
    private int _previousIndex;

    private scr_AnimationPS _animation;
    private AudioSource _audioSource;

    void Awake()
    {
        _animation = GetComponent<scr_AnimationPS>();
        _audioSource = GetComponent<AudioSource>();
    }

    void FixedUpdate()
    {
        if (_previousIndex != _animation.Index)
        {
            for (int i = 0; i < indexHappy.Count; i++)
            {
                if (indexHappy[i] == _animation.Index)
                {
                    // The integer Random.Range excludes the upper bound, so any clip in Happy can
                    // be picked.
                    _audioSource.clip = Happy[Random.Range(0, Happy.Count)];
                    _audioSource.Play();
                    _previousIndex = _animation.Index;
                    return;
                }
            }
        }
    }
}

/*
 * Holds happy and sad audio clip lists for four character kinds; it has no logic of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class scr_SoundsRessources : MonoBehaviour
{
    public List<AudioClip> BossHpy;
    public List<AudioClip> BossSad;

    public List<AudioClip> GeekHpy;
    public List<AudioClip> GeekSad;

    public List<AudioClip> WorkMHpy;
    public List<AudioClip> WorkMSad;

    public List<AudioClip> WorkFHpy;
    public List<AudioClip> WorkFSad;
}

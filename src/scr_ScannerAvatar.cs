/*
 * Counts each scanned point on the assigned avatar's manager and plays this object's required
 * audio source.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class scr_ScannerAvatar : MonoBehaviour
{
    scr_Avatar _avatar;

    AudioSource _audioSource;


    void Awake()
    {
        _audioSource = GetComponent<AudioSource> ();
    }


    public scr_Avatar Avatar {
        get {
            return _avatar;
        }
        set {
            _avatar = value;
        }
    }


    public void PointScanned() {
        // Avatar must be assigned before the first call, or this dereferences null.
        _avatar.ManagerPS.NbScannedPoint++;

        _audioSource.Play ();
    }
}

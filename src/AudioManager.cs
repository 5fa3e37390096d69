using UnityEngine;

public class AudioManager : MonoSingleton<AudioManager>
{
    [SerializeField] private AudioSource[] sounds;

    // plays the source whose clip has that name
    public void PlaySound(string name)
    {
        foreach (AudioSource sound in sounds)
        {
            if (sound.clip.name == name)
            {
                sound.Play();
            }
        }
    }
}

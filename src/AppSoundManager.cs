// Plays music, sound effects and the engine loop by type, honouring the saved mute flags.
using UnityEngine;

public class AppSoundManager : MonoBehaviour
{
    public static bool MuteMusic;
    public static bool MuteSfx;
    public static AudioSource car;
    public static float startPitch = 0.3f;
    public static float endPitch = 1f;
    public static float startVolume = 0.3f;
    public static float endVolume = 1f;

    static AppSoundManager instance;
    AudioSource music;
    AudioSource sfx;

    public static AppSoundManager Get()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("AppSoundManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<AppSoundManager>();
            instance.music = go.AddComponent<AudioSource>();
            instance.sfx = go.AddComponent<AudioSource>();
        }
        return instance;
    }

    public void PlayMusic(Music.Type type)
    {
        StartMusic(type, true);
    }

    public void PlayMusicNotLoop(Music.Type type)
    {
        StartMusic(type, false);
    }

    public void StopMusic()
    {
        music.Stop();
    }

    public void PlaySfx(Sfx.Type type)
    {
        sfx.mute = MuteSfx;
        sfx.clip = Resources.Load<AudioClip>(Sfx.sfxFiles[(int)type]);
        sfx.Play();
    }

    public void PlaySfxCar(Sfx.Type type)
    {
        if (car == null)
        {
            // The engine loop belongs to the run: its object is in the current scene and goes with it.
            car = new GameObject("EngineSound").AddComponent<AudioSource>();
        }
        car.clip = Resources.Load<AudioClip>(Sfx.sfxFiles[(int)type]);
        car.loop = true;
        car.volume = startVolume;
        car.pitch = startPitch;
        car.mute = MuteSfx;
        car.Play();
    }

    void StartMusic(Music.Type type, bool loop)
    {
        music.clip = Resources.Load<AudioClip>(Music.musicFiles[(int)type]);
        music.loop = loop;
        music.mute = MuteMusic;
        music.Play();
    }

    // The flags can change at any time, so every source follows them each frame.
    void Update()
    {
        music.mute = MuteMusic;
        sfx.mute = MuteSfx;
        if (car != null)
        {
            car.mute = MuteSfx;
        }
    }
}

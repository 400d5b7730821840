using UnityEngine;

/// <summary>
/// Plays the game's sounds and background music on an object of its own.
/// </summary>
public static class SoundManager
{
  public enum SoundType
  {
    gameOver,
    bomb,
    fall,
    good1,
    good2,
    good3,
    good4,
    good5,
    BBTAN_bo,
    box2_bomb,
  }

  static AudioSource Sound = null;
  static AudioSource Music = null;

  public static bool SoundState { get { return PlayerPrefs.GetInt ("SoundState", 1) == 1; } set { PlayerPrefs.SetInt ("SoundState", value ? 1 : 0); } }

  public static bool MusicState {
    get { return PlayerPrefs.GetInt ("MusicState", 1) == 1; }
    set {
      PlayerPrefs.SetInt ("MusicState", value ? 1 : 0);
      Init ();
      if (value) {
        Music.Play ();
      } else {
        Music.Stop ();
      }
    }
  }

  public static void Play (SoundType st, float volume = 1)
  {
    Init ();
    if (SoundState) {
      Sound.PlayOneShot (Resources.Load<AudioClip> ("Sound/" + st), volume);
    }
  }

  static void Init ()
  {
    // Unity's == reports a destroyed object as null, so a new one is created here.
    if (Sound == null) {
      GameObject go = new GameObject ("SoundManager");
      Sound = go.AddComponent<AudioSource> ();
      Music = go.AddComponent<AudioSource> ();
      Music.clip = Resources.Load<AudioClip> ("Sound/music");
      Music.loop = true;
      if (MusicState) {
        Music.Play ();
      }
    }
  }
}

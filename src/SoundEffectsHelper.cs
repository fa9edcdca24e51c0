/*
 * Plays one-shot sound effects from a scene singleton: a button click, an error tone, and piano
 * notes named by the note strings in song sheets. MakePianoSound maps each string to one clip.
 * MakeSound plays it through AudioSource.PlayClipAtPoint, which creates a temporary source for
 * each call, so overlapping notes do not cut each other off.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Master Audio Class for "easy to call" sounds.
/// 
/// Ideally you will attach this script to a GameObject that
/// already exists in your Scene, like a MainCamera.
/// </summary>
public class SoundEffectsHelper : MonoBehaviour
{
	/// <summary>
	/// Singleton
	/// </summary>
	public static SoundEffectsHelper Instance;

    public AudioClip ButtonSound;

    /// <summary>
    /// The "u" clips answer the negative note strings "-1" to "-7".
    /// </summary>
    public AudioClip ComboSound1u;
    public AudioClip ComboSound2u;
    public AudioClip ComboSound3u;
    public AudioClip ComboSound4u;
    public AudioClip ComboSound5u;
    public AudioClip ComboSound6u;
    public AudioClip ComboSound7u;

    /// <summary>
    /// The plain clips answer "1" to "7", and the "b" clips the sharps "1#", "4#" and "5#".
    /// ComboSound8 to ComboSound12 answer "+1" to "+5", and their "b" clips answer "+1#" and "+2#".
    /// </summary>
    public AudioClip ComboSound1;
    public AudioClip ComboSound1b;
    public AudioClip ComboSound2;
    public AudioClip ComboSound3;
    public AudioClip ComboSound4;
    public AudioClip ComboSound4b;
    public AudioClip ComboSound5;
    public AudioClip ComboSound5b;
    public AudioClip ComboSound6;
    public AudioClip ComboSound7;
    public AudioClip ComboSound8;
    public AudioClip ComboSound8b;
    public AudioClip ComboSound9;
    public AudioClip ComboSound9b;
    public AudioClip ComboSound10;
    public AudioClip ComboSound11;
    public AudioClip ComboSound12;

    public AudioClip ErrorSound;

    static Dictionary<string,int> playingSounds;
	
	/// <summary>
	/// As in GlobalScript, a second instance logs an error and then takes over Instance.
	/// </summary>
	void Awake()
	{
		// Register the singleton
		if (Instance != null)
		{
			Debug.LogError("Multiple instances of SoundEffectsHelper!");
		}

		Instance = this;
	}
	
	
	public void MakeButtonSound()
	{
        MakeSound(ButtonSound);
	}

    public void MakePianoSound(string value)
    {
        // Strings must match exactly, sign and sharp mark included: "-3" plays ComboSound3u, "4#"
        // plays ComboSound4b, and "+2" plays ComboSound9.
        switch (value)
        {
            case "-1":
                MakeSound(ComboSound1u);
                break;
            case "-2":
                MakeSound(ComboSound2u);
                break;
            case "-3":
                MakeSound(ComboSound3u);
                break;
            case "-4":
                MakeSound(ComboSound4u);
                break;
            case "-5":
                MakeSound(ComboSound5u);
                break;
            case "-6":
                MakeSound(ComboSound6u);
                break;
            case "-7":
                MakeSound(ComboSound7u);
                break;
            // "0" is the only string that plays no clip.
            case "0":
                // Passive Sound
                break;
            case "1":
                MakeSound(ComboSound1);
                break;
            case "1#":
                MakeSound(ComboSound1b);
                break;
            case "2":
                MakeSound(ComboSound2);
                break;
            case "3":
                MakeSound(ComboSound3);
                break;
            case "4":
                MakeSound(ComboSound4);
                break;
            case "4#":
                MakeSound(ComboSound4b);
                break;
            case "5":
                MakeSound(ComboSound5);
                break;
            case "5#":
                MakeSound(ComboSound5b);
                break;
            case "6":
                MakeSound(ComboSound6);
                break;
            case "7":
                MakeSound(ComboSound7);
                break;
            case "+1":
                MakeSound(ComboSound8);
                break;
            case "+1#":
                MakeSound(ComboSound8b);
                break;
            case "+2":
                MakeSound(ComboSound9);
                break;
            case "+2#":
                MakeSound(ComboSound9b);
                break;
            case "+3":
                MakeSound(ComboSound10);
                break;
            case "+4":
                MakeSound(ComboSound11);
                break;
            case "+5":
                MakeSound(ComboSound12);
                break;
            // Any unmatched string, null included, falls back to ComboSound12, the same clip as
            // "+5".
            default:
                MakeSound(ComboSound12);
                break;
        }
    }

    public void MakeErrorSound() {
        MakeSound(ErrorSound);
    }

	private void MakeSound(AudioClip originalClip)
	{
		// The clip plays at this object's world position.
		AudioSource.PlayClipAtPoint(originalClip, transform.position);
	}
}

/*
 * Plays clips through a pool of AudioSource components on the object named SoundController, which
 * Start copies into a growable list along with the ConstantVariables settings. playSound maps an
 * effect to its clip and can refuse a clip that is already playing. It reuses the first idle
 * source and, when all are busy and repeats are allowed, adds a new source to the pool. Update
 * holds two named music clips at the music volume, and StopSound stops one of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
    //sound effects
    public enum SoundEffects { FootSteps, GunShot, MachineGun, Hurt, LaserShot, BGM, Throw, RocketLaunch, GuitarStrum, Explode, MainMenu };
    public AudioClip footSteps, gunShot, hurtSound, machineGunSound, laserSound, backgroundMusic, mainMenuMusic, throwSound, rocketSound, guitarSound, explode;

    IList sources;
    ConstantVariables variables;
    GameObject SoundController;

    // Use this for initialization
    void Start () 
    {
        SoundController = GameObject.Find("SoundController");

        //get audio sources
        sources = new ArrayList(SoundController.GetComponents<AudioSource>());

        variables = GameObject.FindGameObjectWithTag("Variables").GetComponent<ConstantVariables>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        foreach (AudioSource source in sources)
        {
            // ambient should always be playing so set the source
            if(source.clip != null)
            {
                if(source.clip.name.Equals("S31-Going Deep"))
                {
                    // Music is scaled by 400: a musicVolume of 100 gives 0.25. This is reapplied
                    // every frame, overriding the effect volume playSound gave the source.
                    source.volume = variables.musicVolume / 400.0f;
                }
                else if(source.clip.name.Equals("Spacearray"))
                {
                    source.volume = variables.musicVolume / 400.0f;
                }
            }
        }
	}

    /*stop sounds*/
    public void StopSound()
    {
        foreach (AudioSource source in sources)
        {
            // isPlaying is tested first, so a source that is not playing is skipped before its
            // clip name is read.
            if(source.isPlaying && source.clip.name.Equals("Spacearray"))
            {
                source.Stop();
            }
        }
    }

    public void playSound(SoundEffects effect, bool ignoreRepeat)
    {
        // Stays null when the chosen clip field is unassigned; the idle-source step below still
        // runs, but no new source is added for it.
        AudioClip playThis = null;

        switch (effect)
        {
            case SoundEffects.FootSteps:
                playThis = footSteps;
                break;
            case SoundEffects.GunShot:
                playThis = gunShot;
                break;
            case SoundEffects.MachineGun:
                playThis = machineGunSound;
                break;
            case SoundEffects.Hurt:
                playThis = hurtSound;
                break;
            case SoundEffects.LaserShot:
                playThis = laserSound;
                break;
            case SoundEffects.BGM:
                playThis = backgroundMusic;
                break;
            case SoundEffects.Throw:
                playThis = throwSound;
                break;
            case SoundEffects.RocketLaunch:
                playThis = rocketSound;
                break;
            case SoundEffects.GuitarStrum:
                playThis = guitarSound;
                break;
            case SoundEffects.Explode:
                playThis = explode;
                break;
            case SoundEffects.MainMenu:
                playThis = mainMenuMusic;
                break;
        }


        // With ignoreRepeat false, a clip already playing on any source makes the call do nothing,
        // and the sound is also dropped when every source is busy.
        if(!ignoreRepeat)
        {
            foreach(AudioSource source in sources)
            {
                if (source.clip == playThis && source.isPlaying)
                {
                    return;
                }
            }
        }

        foreach (AudioSource source in sources)
        {
            if (source.clip == null || !source.isPlaying)
            {
                // Effects are scaled by 300: a soundVolume of 150 gives 0.5.
                source.volume = variables.soundVolume / 300.0f;
                source.clip = playThis;
                source.Play();
                return;
            }
        }

        // Reached only when every pooled source is busy; the new source joins the list, so the
        // pool grows by one per such call and nothing here removes sources.
        if(playThis != null && ignoreRepeat) // add new audio source if not playing
        {
            AudioSource newsource = SoundController.AddComponent<AudioSource>();
            newsource.volume = variables.soundVolume / 300.0f;
            newsource.clip = playThis;
            newsource.Play();
            sources.Add(newsource);
        }
    }
}

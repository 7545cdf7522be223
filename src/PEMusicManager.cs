/*
 * Picks and plays background music and a matching ambient loop for each scene name, using one
 * instance that is kept across scene loads. PlayMusicFor maps a scene to a clip array, a volume
 * and a pending ambient clip. PlayRandom chooses one clip, and PlayMusic either starts it at once
 * or queues it behind a fade-out. Update advances that fade from the timestamp and the volumes
 * saved when it began, then plays the queued clip, and it restarts selection when a track ends.
 * The ambient clip is started only through PlayAmbient, so it starts with the music and not with
 * the scene call.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class PEMusicManager : MonoBehaviour{
    /// <summary>
    /// The music source plays the track and the ambient source plays the scene's ambient loop. The
    /// intro source plays only the intro clip, and AmbientCerber plays an extra ambience beside the
    /// ambient one when cerberPresent is set.
    /// </summary>
    [SerializeField]
    public AudioSource MusicAudioSource,AmbientAudioSource, introMenuAudioSource, AmbientCerber;
    /// <summary>
    /// Length in seconds of every fade that Update runs. StartMusicTransition overwrites it, and
    /// crossfades queued by PlayMusic reuse whatever value was set last.
    /// </summary>
    [HideInInspector]
    public float
        transitionTime = 1f;
    /// <summary>
    /// When true, Update calls PlayMusicFor again once the music source stops, which picks a new
    /// random track for the same scene.
    /// </summary>
    public bool
        randomLoop = true;

    #region swag
    [SerializeField]
    public AudioClip musicIntroMenu;
    /// <summary>
    /// PlayIntroMenuCoroutine reads element 0 directly, so this array needs at least one clip
    /// before PlayIntroMenu is called.
    /// </summary>
    [SerializeField]
    public AudioClip[] musicsStartMenu;

    //------------------------------
    [SerializeField]
    public AudioClip[] musicsChapter1;
    [SerializeField]
    public AudioClip[] musicsChapter2;
    [SerializeField]
    public AudioClip[] musicsChapter3;
    [SerializeField]
    public AudioClip[] musicsChapter4;
    [SerializeField]
    public AudioClip[] musicsChapter5;
    [SerializeField]
    public AudioClip[] musicsChapter6;
    [SerializeField]
    public AudioClip[] musicsChapter7;
    [SerializeField]
    public AudioClip[] musicsChapter8;
    [SerializeField]
    public AudioClip[] musicsChapter9;
    [SerializeField]
    public AudioClip[] musicsChapter10;
    [SerializeField]
    public AudioClip[] musicsBoss;
    /// <summary>
    /// Both secret scenes draw from this array; only their ambient clips differ.
    /// </summary>
    [SerializeField]
    public AudioClip[] musicsChapterSecret;
    // Chapter Ambients
    [SerializeField]
    public AudioClip musicAmbient1;
    [SerializeField]
    public AudioClip musicAmbient2;
    [SerializeField]
    public AudioClip musicAmbient3;
    [SerializeField]
    public AudioClip musicAmbient4;
    [SerializeField]
    public AudioClip musicAmbient5;
    [SerializeField]
    public AudioClip musicAmbient6;
    [SerializeField]
    public AudioClip musicAmbient7;
    [SerializeField]
    public AudioClip musicAmbient8;
    [SerializeField]
    public AudioClip musicAmbient9;
    [SerializeField]
    public AudioClip musicAmbient10;
    [SerializeField]
    public AudioClip musicAmbientBoss;
    [SerializeField]
    public AudioClip musicAmbiantEnd01;
    [SerializeField]
    public AudioClip musicAmbiantCerber;
    [SerializeField]
    public AudioClip musicAmbiantDemeterEnd;
    //------------------------------
    [SerializeField]
    public AudioClip[] musicEnd2;
    [SerializeField]
    public AudioClip[] musicsDemeterMenu;
    [SerializeField]
    public AudioClip[] musicsDemeterEnd;
    [SerializeField]
    public AudioClip[] musicsHadesMenu;
    #endregion
    #region volume
    [SerializeField]
    public float musicIntroMenuVolume = 1f;

    [Header("Volumes start menu")]
    [SerializeField]
    public float musicStartMenuVolume = 1f;

    [Header("Volumes in game")]
    [SerializeField]
    public float musicChapter1Volume = 1f;
    [SerializeField]
    public float musicChapter2Volume = 1f;
    [SerializeField]
    public float musicChapter3Volume = 1f;
    [SerializeField]
    public float musicChapter4Volume = 1f;
    [SerializeField]
    public float musicChapter5Volume = 1f;
    [SerializeField]
    public float musicChapter6Volume = 1f;
    [SerializeField]
    public float musicChapter7Volume = 1f;
    [SerializeField]
    public float musicChapter8Volume = 1f;
    [SerializeField]
    public float musicChapter9Volume = 1f;
    [SerializeField]
    public float musicChapter10Volume = 1f;
    [SerializeField]
    public float musicBossVolume = 1f;
    [SerializeField]
    public float musicChapterSecretVolume = 1f;

    // Chapter Ambient Volume
    [SerializeField]
    public float musicAmbient1Volume = 0.5f;
    [SerializeField]
    public float musicAmbient2Volume = 0.5f;
    [SerializeField]
    public float musicAmbient3Volume = 0.5f;
    [SerializeField]
    public float musicAmbient4Volume = 0.5f;
    [SerializeField]
    public float musicAmbient5Volume = 0.5f;
    [SerializeField]
    public float musicAmbient6Volume = 0.5f;
    [SerializeField]
    public float musicAmbient7Volume = 0.5f;
    [SerializeField]
    public float musicAmbient8Volume = 0.5f;
    [SerializeField]
    public float musicAmbient9Volume = 0.5f;
    [SerializeField]
    public float musicAmbient10Volume = 0.5f;
    [SerializeField]
    public float musicAmbientBossVolume = 0.5f;
    [SerializeField]
    public float musicAmbientEnd01Volume = 1f;
    [SerializeField]
    public float musicAmbientCerberVolume = 1f;
    [SerializeField]
    public float musicAmbientDemeterEndVolume = 1f;

    //-----------------------------------------------

    [Header("De merde")]
    [SerializeField]
    public float musicEnd2Volume = 1f;
    [SerializeField]
    public float musicDemeterMenuVolume = 1f;
    [SerializeField]
    public float musicDemeterEndVolume = 1f;
    [SerializeField]
    public float musicHadesMenuVolume = 1f;
    #endregion

    /// <summary>
    /// Scene name last passed to PlayMusicFor, or set by the intro coroutine. PlayMusicFor compares
    /// against it to keep a track running, and Update replays it when the track ends.
    /// </summary>
    string currentlyPlaying = "";
    /// <summary>
    /// Loop flag kept with nextClip, so the queued clip starts with the looping chosen when it was
    /// queued.
    /// </summary>
    bool nextLoop = true;

    // Instance
    static PEMusicManager singleton;

    /// <summary>
    /// Returns null until some instance has run Awake.
    /// </summary>
    public static PEMusicManager GetInstance()
    {
        return singleton;
    }

    void Awake(){
        // The first manager survives scene loads; any later copy destroys its own game object, so
        // one instance drives the sources.
        if(singleton == null){
            DontDestroyOnLoad(transform.gameObject);
            singleton = this;
        }else if(singleton != this){
            Destroy(gameObject);
        }
        // All four sources are required; a missing one throws here.
        if(MusicAudioSource == null || AmbientAudioSource == null || introMenuAudioSource == null || AmbientCerber == null){
            throw new Exception("Error, audio source missing on AudioController");
        }
        // The Cerber source gets its clip and volume once here and is only played or stopped
        // afterwards.
        AmbientCerber.clip = musicAmbiantCerber;
        AmbientCerber.volume = musicAmbientCerberVolume;
    }

    // Update is called once per frame
    void Update(){
        // CHECK IF MUSIC END AND POTENTIALY RANDOM NEXT MUSIC
        if(randomLoop && !MusicAudioSource.isPlaying && currentlyPlaying != PEValuesMapping.REFERENCE_CINEMATICS && currentlyPlaying != PEValuesMapping.SCENENAME_DEMETER_CINEMATIC_END){
            // A non-looping or stopped track is replaced by calling PlayMusicFor with the same
            // scene, and the !isPlaying test lets it past that method's same-scene guard. The two
            // cinematic names are excluded, so a deliberate stop or the one-shot Demeter ending is
            // not restarted.
            PlayMusicFor(currentlyPlaying);
        }

        if (musicTransition || stoppingMusic){
            // Fraction of the fade elapsed. With transitionTime 1 and 0.5 s in it is 0.5, and
            // SmoothStep from a saved volume of 0.8 then gives 0.4.
            float timeProgress = (Time.time - timeStamp) / transitionTime;
            if (timeProgress >= 1){
                if (musicTransition){
                    // Clearing the flag and the clip first makes PlayMusic take its fresh-start
                    // branch, so the queued clip starts immediately along with any pending
                    // ambient.
                    musicTransition = false;
                    MusicAudioSource.clip = null;
                    if (nextClip != null){
                        PlayMusic(nextClip, nextVolume, nextLoop);
                    }
                    nextClip = null;
                    
                } else{
                    // A stop fade, from the cinematics scene, ends with both sources stopped and
                    // emptied, so the next PlayMusic starts from scratch.
                    stoppingMusic = false;
                    MusicAudioSource.Stop();
                    AmbientAudioSource.Stop();
                    MusicAudioSource.clip = null;
                    AmbientAudioSource.clip = null;
                }
            } else{
                MusicAudioSource.volume = Mathf.SmoothStep(savedMusicVolume, 0f, timeProgress);
                AmbientAudioSource.volume = Mathf.SmoothStep(savedAmbientVolume, 0f, timeProgress);
            }
        }
    }

    /// <summary>
    /// Starts a fade-out of both sources from their current volumes over the given time. When it
    /// ends, Update clears the music clip and plays nextClip if one is queued.
    /// </summary>
    public void StartMusicTransition(float transitionTime){
        musicTransition = true;
        timeStamp = Time.time;
        savedMusicVolume = MusicAudioSource.volume;
        savedAmbientVolume = AmbientAudioSource.volume;
        this.transitionTime = transitionTime;
    }

    /// <summary>
    /// Fade state shared by Update, StartMusicTransition, PlayMusicFor and PlayMusic; timeStamp and
    /// both saved volumes are set whenever a fade starts.
    /// </summary>
    bool musicTransition;
    float savedMusicVolume;
    float savedAmbientVolume;
    float timeStamp;

    /// <summary>
    /// Clip and volume waiting for the current fade to finish.
    /// </summary>
    float nextVolume;
    AudioClip nextClip;

    /// <summary>
    /// Ambient to start with the next track. PlayMusicFor sets it before PlayRandom, and
    /// PlayAmbient consumes it, possibly only after a fade ends.
    /// </summary>
    float nextAmbientVolume;
    AudioClip nextAmbientClip;

    /// <summary>
    /// Handle of the running intro coroutine, kept so PlayRandom can cancel it.
    /// </summary>
    IEnumerator coroutine;

    /// <summary>
    /// The cinematics name starts a fade to silence and the solution name changes nothing. Every
    /// other name re-selects music only when the scene differs or the music has stopped.
    /// </summary>
    public void PlayMusicFor(string sceneName){
        // Cerber is stopped on every call; only the Demeter secret branch with platform 8 turns it
        // back on.
        cerberPresent = false;
        AmbientCerber.Stop();
        if (sceneName == PEValuesMapping.REFERENCE_CINEMATICS)
        {
            // Starts a stop fade from the current volumes; recording the name keeps Update from
            // restarting music afterwards.
            stoppingMusic = true;
            timeStamp = Time.time;
            savedMusicVolume = MusicAudioSource.volume;
            savedAmbientVolume = AmbientAudioSource.volume;
            currentlyPlaying = sceneName;
            return;
        }


        // The solution scene keeps whatever is playing and leaves currentlyPlaying unchanged.
        if (sceneName == PEValuesMapping.SCENENAME_SOLUTION)
        {
            return;
        }

        // The same scene with music still playing keeps the current track and ambient untouched.
        if (currentlyPlaying != sceneName || !MusicAudioSource.isPlaying){
            currentlyPlaying = sceneName;
            // Cancels a pending stop fade, so the newly chosen track is not stopped when that fade
            // would have completed.
            stoppingMusic = false;
            // The three menu branches set no ambient, so PlayAmbient stops the ambient source
            // unless an earlier ambient is still pending.
            if(sceneName == PEValuesMapping.SCENENAME_START){//menu
                PlayRandom(musicsStartMenu, musicStartMenuVolume);
            }else if (sceneName == PEValuesMapping.SCENENAME_DEMETER){
                PlayRandom(musicsDemeterMenu, musicDemeterMenuVolume);
            }else if (sceneName == PEValuesMapping.SCENENAME_HADES){
                PlayRandom(musicsHadesMenu, musicHadesMenuVolume);
            }
            //chapters
            else if(sceneName == PEValuesMapping.SCENENAME_CHAPTER_1 || sceneName == PEValuesMapping.SCENENAME_CHAPTER_1_EVENT){//chapter 1
                nextAmbientClip = musicAmbient1;
                nextAmbientVolume = musicAmbient1Volume;
                PlayRandom(musicsChapter1, musicChapter1Volume);
            }else if(sceneName == PEValuesMapping.SCENENAME_CHAPTER_2 || sceneName == PEValuesMapping.SCENENAME_CHAPTER_2_EVENT){//chapter 2
                nextAmbientClip = musicAmbient2;
                nextAmbientVolume = musicAmbient2Volume;
                PlayRandom(musicsChapter2, musicChapter2Volume);
            }else if(sceneName == PEValuesMapping.SCENENAME_CHAPTER_3 || sceneName == PEValuesMapping.SCENENAME_CHAPTER_3_EVENT){//chapter 3
                nextAmbientClip = musicAmbient3;
                nextAmbientVolume = musicAmbient3Volume;
                PlayRandom(musicsChapter3, musicChapter3Volume);
            }else if(sceneName == PEValuesMapping.SCENENAME_CHAPTER_4){//chapter 4
                nextAmbientClip = musicAmbient4;
                nextAmbientVolume = musicAmbient4Volume;
                PlayRandom(musicsChapter4, musicChapter4Volume);
            }else if(sceneName == PEValuesMapping.SCENENAME_CHAPTER_5){//chapter 5
                nextAmbientClip = musicAmbient5;
                nextAmbientVolume = musicAmbient5Volume;
                PlayRandom(musicsChapter5, musicChapter5Volume);
            }else if(sceneName == PEValuesMapping.SCENENAME_CHAPTER_6){//chapter 6
                nextAmbientClip = musicAmbient6;
                nextAmbientVolume = musicAmbient6Volume;
                PlayRandom(musicsChapter6, musicChapter6Volume);
            }else if(sceneName == PEValuesMapping.SCENENAME_CHAPTER_7){//chapter 7
                nextAmbientClip = musicAmbient7;
                nextAmbientVolume = musicAmbient7Volume;
                PlayRandom(musicsChapter7, musicChapter7Volume);
            }else if(sceneName == PEValuesMapping.SCENENAME_CHAPTER_8){//chapter 8
                nextAmbientClip = musicAmbient8;
                nextAmbientVolume = musicAmbient8Volume;
                PlayRandom(musicsChapter8, musicChapter8Volume);
            }else if(sceneName == PEValuesMapping.SCENENAME_CHAPTER_9){//chapter 9
                nextAmbientClip = musicAmbient9;
                nextAmbientVolume = musicAmbient9Volume;
                PlayRandom(musicsChapter9, musicChapter9Volume);
            }else if(sceneName == PEValuesMapping.SCENENAME_CHAPTER_10){//chapter 10
                nextAmbientClip = musicAmbient10;
                nextAmbientVolume = musicAmbient10Volume;
                PlayRandom(musicsChapter10, musicChapter10Volume);
            }else if(sceneName == PEValuesMapping.SCENENAME_BOSS){//chapter Boss
                nextAmbientClip = musicAmbientBoss;
                nextAmbientVolume = musicAmbientBossVolume;
                PlayRandom(musicsBoss, musicBossVolume);
            }else if(sceneName == PEValuesMapping.SCENENAME_SECRET){//secret
                // Secret platforms 0 to 4 reuse ambients 1 to 5; any other number leaves
                // nextAmbientClip as it was.
                switch (PEGameController.GetInstance().GetSecretPlatformNumber()) {
                    case 0: nextAmbientClip = musicAmbient1;
                        nextAmbientVolume = musicAmbient1Volume; break;
                    case 1: nextAmbientClip = musicAmbient2;
                        nextAmbientVolume = musicAmbient2Volume; break;
                    case 2: nextAmbientClip = musicAmbient3;
                        nextAmbientVolume = musicAmbient3Volume; break;
                    case 3: nextAmbientClip = musicAmbient4;
                        nextAmbientVolume = musicAmbient4Volume; break;
                    case 4: nextAmbientClip = musicAmbient5;
                        nextAmbientVolume = musicAmbient5Volume; break;
                }
                PlayRandom(musicsChapterSecret, musicChapterSecretVolume);
            }else if (sceneName == PEValuesMapping.SCENENAME_SECRET_DEMETER){
                // Here platforms 5 to 8 map to ambients 6 to 9, and 8 also adds the Cerber
                // ambience.
                switch (PEGameController.GetInstance().GetSecretPlatformNumber()){
                    case 5: nextAmbientClip = musicAmbient6;
                        nextAmbientVolume = musicAmbient6Volume; break;
                    case 6: nextAmbientClip = musicAmbient7;
                        nextAmbientVolume = musicAmbient7Volume; break;
                    case 7: nextAmbientClip = musicAmbient8;
                        nextAmbientVolume = musicAmbient8Volume; break;
                    case 8: nextAmbientClip = musicAmbient9;
                        nextAmbientVolume = musicAmbient9Volume;
                        cerberPresent = true; break;
                }
                PlayRandom(musicsChapterSecret, musicChapterSecretVolume);
            }
            else if (sceneName == PEValuesMapping.SCENENAME_CINEMATIC_END1){
                nextAmbientClip = musicAmbiantEnd01;
                nextAmbientVolume = musicAmbientEnd01Volume;
                // The track plays at volume 0, so only the ambient is heard, yet the source still
                // counts as playing for the same-scene guard.
                PlayRandom(musicEnd2, 0f);
            }else if(sceneName == PEValuesMapping.SCENENAME_CINEMATIC_END2){
                nextAmbientClip = musicAmbient4;
                nextAmbientVolume = musicAmbient4Volume;
                PlayRandom(musicEnd2, musicEnd2Volume);
            }else if(sceneName == PEValuesMapping.SCENENAME_DEMETER_CINEMATIC_END){
                nextAmbientClip = musicAmbiantDemeterEnd;
                nextAmbientVolume = musicAmbientDemeterEndVolume;
                // Played once without looping; Update excludes this scene, so the ending is not
                // followed by another track.
                PlayRandom(musicsDemeterEnd, musicDemeterEndVolume, false);
            }else if (sceneName == PEValuesMapping.SCENENAME_CHOICE){
                nextAmbientClip = musicAmbient2;
                nextAmbientVolume = musicAmbient2Volume;
                // Chapter 2 music at volume 0, so only its ambient is audible.
                PlayRandom(musicsChapter2, 0f);
            }
        }
    }
    /// <summary>
    /// Read by PlayAmbient when it starts a new ambient clip.
    /// </summary>
    bool cerberPresent = false;
    // First launch in game
    public void PlayIntroMenu(){
        // Only one intro run is tracked; a second call overwrites the stored handle.
        coroutine = PlayIntroMenuCoroutine();
        StartCoroutine(coroutine);
    }

    IEnumerator PlayIntroMenuCoroutine(){
        introMenuAudioSource.gameObject.SetActive(true);
        introMenuAudioSource.clip = musicIntroMenu;
        introMenuAudioSource.volume = musicIntroMenuVolume;
        // The menu track is loaded now but started only after the intro clip's length has elapsed.
        MusicAudioSource.clip = musicsStartMenu[0];
        MusicAudioSource.volume = musicStartMenuVolume;
        introMenuAudioSource.Play();
        yield return new WaitForSeconds(musicIntroMenu.length);
        MusicAudioSource.Play();
        // currentlyPlaying is set only once the menu track reports playing, so the same-scene
        // guard then sees a running track.
        yield return new WaitUntil(()=>{return MusicAudioSource.isPlaying;});
        currentlyPlaying = PEValuesMapping.SCENENAME_START;
        introMenuAudioSource.gameObject.SetActive(false);
    }

    private void PlayRandom(AudioClip[] clipCollection, float volume, bool loop = true){
        if (clipCollection != null && clipCollection.Length != 0) {
            // Random.Range with int bounds excludes the upper bound, so with 3 clips the index is
            // 0, 1 or 2. A null or empty array changes nothing, not even the ambient.
            PlayMusic(clipCollection[UnityEngine.Random.Range(0, clipCollection.Length)],volume, loop);
            // Any scene music interrupts a running intro: the intro source is stopped and hidden
            // and the coroutine is cancelled.
            if (coroutine != null) {
                introMenuAudioSource.Stop();
                introMenuAudioSource.gameObject.SetActive(false);
                StopCoroutine(coroutine);
                coroutine = null;
            }
        }
    }

    /// <summary>
    /// There are three outcomes. An empty source starts the clip now, and a fade in progress is cut
    /// short and the clip starts now. Otherwise a different clip is queued behind a fade-out, and
    /// the same clip only gets its volume and loop updated.
    /// </summary>
    private void PlayMusic(AudioClip musicClip, float musicVolume, bool loop){
        //no background music
        if (MusicAudioSource.clip == null){
            MusicAudioSource.clip = musicClip;
            MusicAudioSource.volume = musicVolume;
            MusicAudioSource.loop = loop;
            MusicAudioSource.Play();
            PlayAmbient();
        }
        else if (musicTransition){
            MusicAudioSource.Stop();
            MusicAudioSource.clip = musicClip;
            MusicAudioSource.volume = musicVolume;
            MusicAudioSource.loop = loop;
            MusicAudioSource.Play();
            musicTransition = false;
            nextClip = null;
            PlayAmbient();
        }else{
            // Clips are compared by name, so two clip assets with the same name count as the same
            // track.
            if (MusicAudioSource.clip.name != musicClip.name){
                nextClip = musicClip;
                nextVolume = musicVolume;
                nextLoop = loop;
                musicTransition = true;
                timeStamp = Time.time;
                savedMusicVolume = MusicAudioSource.volume;
                savedAmbientVolume = AmbientAudioSource.volume;
            }else{
                // Same track, so there is no fade: the new volume and loop apply and the ambient
                // is refreshed.
                MusicAudioSource.volume = musicVolume;
                MusicAudioSource.loop = loop;
                MusicAudioSource.Play();
                PlayAmbient();
            }
        }
    }

    /// <summary>
    /// Starts the pending ambient once and clears it, so a later call with nothing pending stops
    /// the ambient instead.
    /// </summary>
    private void PlayAmbient(){
        if(nextAmbientClip != null){
            AmbientAudioSource.Stop();
            AmbientAudioSource.clip = nextAmbientClip;
            AmbientAudioSource.volume = nextAmbientVolume;
            AmbientAudioSource.Play();
            nextAmbientClip = null;
            // Cerber is started only together with a new ambient clip.
            if(cerberPresent){
                AmbientCerber.Play();
            }
        }else{
            AmbientAudioSource.Stop();
        }
    }

    /// <summary>
    /// Set when the cinematics scene begins a fade that ends in silence rather than a new track.
    /// </summary>
    bool stoppingMusic;
}

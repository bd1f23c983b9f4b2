using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

using Push.Log;
using Push.Sound;
using Pada1.Utils;
using Logger = Push.Log.Logger;

namespace Push
{
    namespace Sound
    {
        public class SoundManager : MonoBehaviour {

            #region STATIC_VARIABLES

            // sound types´ volumes
            private static float m_VolumeMusic      = 1f;
            private static float m_VolumeEffects    = 1f;
            private static float m_VolumeDialogs    = 1f;

            private static SoundManager m_Instance = null;


            #endregion


            #region INTERNAL_CLASSES

            [Serializable]
            public class AudioSourceData
            {
                private AudioSource m_AudioSource;
                private SoundType m_SoundType;
                private float m_InitialVolume;
                private bool m_IsPlaying;
                private bool m_StoredInCache;

                #region PROPERTIES

                public AudioSource AudioSource{
                    get{ return m_AudioSource; }
                    set{ m_AudioSource = value; }
                }
                public SoundType SoundType{
                    get{ return m_SoundType; }
                    set{ m_SoundType = value; }
                }
                public float InitialVolume{
                    get{ return m_InitialVolume; }
                    set{ m_InitialVolume = value; }
                }
                public bool IsPlaying{
                    get{ return m_IsPlaying; }
                    set{ m_IsPlaying = value; }
                }
                public bool StoredInCache{
                    get{ return m_StoredInCache; }
                    set{ m_StoredInCache = value; }
                }
                #endregion

                //################################################################
                public AudioSourceData(AudioSource audioSource, SoundType soundType){
                    m_AudioSource = audioSource;
                    m_SoundType = soundType;
                    m_InitialVolume = SoundManager.GetVolume(soundType);
                    m_IsPlaying = false;
                }

                public AudioSourceData(AudioSource audioSource, SoundType soundType, float initialVolume){
                    m_AudioSource = audioSource;
                    m_SoundType = soundType;
                    m_InitialVolume = initialVolume;
                    m_IsPlaying = false;
                }
            }
            #endregion


            #region VARIABLES

            List<AudioSourceData> m_SourcesPool = new List<AudioSourceData>();
            List<AudioSourceData> m_SourcesPlaying = new List<AudioSourceData>();

            List<AudioSourceData> m_ExternalSourcesPool = new List<AudioSourceData>();
            List<AudioSourceData> m_ExternalSourcesPlaying = new List<AudioSourceData>();

            LinkedList<AudioClip> m_SoundsInCache = new LinkedList<AudioClip>();

            public int MAX_SOURCES = 5;
            public int MAX_CACHED_CLIPS = 10;

            AudioSource m_OneShotAudioSource;

            bool m_IsVerbose = false;

            public AudioSource m_CustomAudioSource;
            #endregion

            #region ACCESSORS
            public static SoundManager Singleton
            {
                get{
                    return m_Instance;
                }
            }
            #endregion



            #region INIT

            void Awake(){
                if (m_Instance == null) {
                    m_Instance = this;

                    //Initialize the pool of "Free" AudioSources
                    for(int i = 0; i < MAX_SOURCES; i++){
                        AudioSource AS = Instantiate(m_CustomAudioSource) as AudioSource;
                        AS.gameObject.transform.parent = transform;
                        AS.gameObject.name = "freeAudioSource";

                        AudioSourceData data = new AudioSourceData(AS, SoundType.NONE);
                        m_SourcesPool.Add(data);
                    }

                    // Initialize the one shot single audio source
                    GameObject oneShotAudioSourceObj = new GameObject();
                    oneShotAudioSourceObj.name = "oneShotAudioSource";
                    m_OneShotAudioSource = oneShotAudioSourceObj.AddComponent<AudioSource>();
                    m_OneShotAudioSource.transform.parent = transform;

                    m_SourcesPool.Capacity = MAX_SOURCES;
                    m_SourcesPlaying.Capacity = MAX_SOURCES;

                } else {
                    //If you are seeing this message, it is because you  have to destroy your "Singleton" instance (SoundManager instance only
                    // manages static variables if you have singletonMode activated) or you are having various SoundManager instances in your scene.
                    Logger.LogError("Someone is trying to create various SoundManager [" + name + "]");
                    enabled = false;
                }
            }
            #endregion

            #region HIDDEN_METHODS

            AudioSourceData _GetFreeAudioSource(){
                if(m_SourcesPool.Count > 0){
                    return m_SourcesPool[0];
                }
                return null;
            }

            void _Setup2DAudioSourceAndPlay(AudioClip ac, SoundType soundType, float volume, float pitch, bool isLoop, float pan, bool ignorePause, SoundFadeType fadeType, float fadeDuration, bool storeInCache)
            {
                //Get AudioSorce
                AudioSourceData sourceData = _GetFreeAudioSource();
                if(sourceData == null){
                    Logger.LogError("[SoundManager Log] The Sound Manager hasn´t more free AudioSources. The sound [" + ac.name + "] is not going to be played");
                    return;
                }
                sourceData.SoundType = soundType;
                sourceData.StoredInCache = storeInCache;

                AudioSource audioSource = sourceData.AudioSource;

                //Configure
                audioSource.clip = ac;
                audioSource.volume = volume;
                audioSource.pitch = pitch;
                audioSource.loop = isLoop;
                audioSource.panStereo = pan;
                audioSource.ignoreListenerPause = ignorePause;

                //Fade   
                if(fadeType != SoundFadeType.NONE){
                    SoundFadeController fC = audioSource.gameObject.AddComponent<SoundFadeController>();
                    if (fadeType == SoundFadeType.FADEIN)
                        fC.InitStandardFadeIn(fadeDuration, volume);
                    else if (fadeType == SoundFadeType.FADEOUT)
                        fC.InitStandardFadeOut(fadeDuration);
                }

                _PlayFromAudioSource(sourceData);
           }

            void _Setup3DAudioSourceAndPlay(AudioClip ac, SoundType soundType, Vector3? position, float volume, bool isLoop, GameObject go, bool ignorePause, SoundFadeType fadeType, float fadeDuration, bool storeInCache)
            {
                //Get AudioSorce
                AudioSourceData sourceData = _GetFreeAudioSource();

                if(sourceData == null){
                    Logger.LogError("[SoundManager Log] The Sound Manager hasn´t more free AudioSources. The sound [" + ac.name + "] is not going to be played");
                    return;
                }
                sourceData.SoundType = soundType;
                sourceData.StoredInCache = storeInCache;

                AudioSource audioSource = sourceData.AudioSource;

                //Configure
                audioSource.ignoreListenerPause = ignorePause;
                audioSource.clip = ac;
                audioSource.volume = volume;

                //Bind GameObject if necessary
                if(go == null){
                    audioSource.transform.position = position ?? Vector3.zero;
                }else{
                    audioSource.transform.position = go.transform.position;

                    // link AudioSource to Parent GameObject
                    audioSource.transform.parent = go.transform;
                }

                audioSource.loop = isLoop;

                //Check fadeType
                if(fadeType != SoundFadeType.NONE){
                    SoundFadeController fC = audioSource.gameObject.AddComponent<SoundFadeController>();
                    if (fadeType == SoundFadeType.FADEIN)
                        fC.InitStandardFadeIn(fadeDuration, volume);
                    else if (fadeType == SoundFadeType.FADEOUT)
                        fC.InitStandardFadeOut(fadeDuration);
                }
                _PlayFromAudioSource(sourceData);
            }

            void _PlayFromAudioSource(AudioSourceData sourceData){
                PlaybackObserver PO = sourceData.AudioSource.gameObject.GetComponent<PlaybackObserver>();
                if(PO)
                {
                    //Store Data
                    m_SourcesPlaying.Add(sourceData);
                    m_SourcesPool.Remove(sourceData);

                    sourceData.AudioSource.Play();
                    sourceData.IsPlaying = true;

                    PO.enabled = true;

                    // Name source with the desired name
                    sourceData.AudioSource.gameObject.name = sourceData.AudioSource.clip.name;


                }else{
                    Logger.LogError("[SoundManager Log] PlaybackObserver component not found. The sound is not going to be played.");
                }
            }

            AudioClip _GetAudioClip(string audioPath, bool loadIfNotExists, bool storeInCache = true){


                string soundName = Path.GetFileName(audioPath);

                //Busqueda del AudioClip dentro de la caché
                LinkedListNode<AudioClip> soundNode = LinkedListUtils.Find(m_SoundsInCache, a => a.name == soundName);

                AudioClip ac = null;

                if(soundNode != null)
                { 
                    ac = soundNode.Value;
                }

                if(!ac)
                {
                    if(loadIfNotExists)
                    {
                        ac = _LoadNewAudioClip(audioPath, storeInCache);
                    }
                }
                else
                {
                    // costly process...
                    m_SoundsInCache.Remove(ac);
                    // reinsert AudioClip in the beginning of the linked list
                    m_SoundsInCache.AddFirst(ac);
                }

                return ac;
            }

            AudioClip _LoadNewAudioClip(string name, bool storeInCache){

                AudioClip ac = AssetLoader.LoadAsset<AudioClip>(name);

                // if AudioClip is found...
                if(ac)
                {
                    // store sound inside the cache 
                    if(storeInCache)
                    {
                        //then if cache is full
                        if(m_SoundsInCache.Count == MAX_CACHED_CLIPS){
                            // unload
                            LinkedListNode<AudioClip> previous = m_SoundsInCache.Last;

                            m_SoundsInCache.RemoveLast();

                            Resources.UnloadAsset(previous.Value);

                            if(m_IsVerbose){
                                Logger.Log("[SoundManager Log] AudioClip Cache is FULL - Unloading last element: " + previous.Value.name);
                            }
                            previous = null;
                        }
                        m_SoundsInCache.AddFirst(ac);
                    }
                }
                return ac;
            }

            bool _AreFreeSources(){
                return (m_SourcesPool.Count > 0);
            }
            #endregion


            #region PUBLIC_FUNCTIONS

            //---------------------------------------------------
            public void SetVerbose(bool state){
                m_IsVerbose = state;
                Logger.Log("[SoundManager Log] Verbose state is: " + state);
            }
           
            /// <summary>
            /// Checks the integrity.
            /// It only checks for the free AudioSources
            /// </summary>
            public void CheckIntegrity(){
                int count = 0;
                for(int i = 0; i < m_SourcesPool.Count; i++){
                    if(m_SourcesPool[i].AudioSource == null){
                        AudioSource AS = Instantiate(m_CustomAudioSource) as AudioSource;
                        AS.gameObject.transform.parent = transform;
                        AS.gameObject.name = "freeAudioSource";

                        m_SourcesPool[i].AudioSource = AS;
                        count++;
                    }
                }
                if(count > 0 ){
                    Logger.LogWarning("[SoundManager Log] SoundManager free AudioSources corruption. " + count + " free AudioSource have been destroyed during a scene changement. Problem fixed");
                }
            }


            #endregion

            #region PUBLIC_VARIABLES
            //---------------------------------------------------

            public static float GetVolume(SoundType type){
                float soundVol = 0f;
                switch (type){
                case SoundType.AMBIENT:
                    {
                        soundVol = m_VolumeMusic;
                    }
                    break;
                case SoundType.SFX:
                    {
                        soundVol = m_VolumeEffects;
                    }
                    break;
                case SoundType.DIALOG:
                    {
                        soundVol = m_VolumeDialogs;
                    }
                    break;
                }

                return soundVol;
            }

            /// <summary>
            /// Sets the type of the volume.
            /// </summary>
            /// <param name="type">Type.</param>
            /// <param name="volumeValue">Volume value.</param>
            public void SetVolume(SoundType type, float volumeValue){
                volumeValue = Mathf.Clamp01(volumeValue);

                switch (type){
                case SoundType.AMBIENT:
                    {
                        m_VolumeMusic = volumeValue;
                    }break;
                case SoundType.SFX:
                    {
                        m_VolumeEffects = volumeValue;
                    }break;
                case SoundType.DIALOG:
                    {
                        m_VolumeDialogs = volumeValue;
                    }break;
                }						

                // Update sound volumen on the fly
                _ConfigureVolumeByType( type, volumeValue);
            }



            /// <summary>
            /// Plays the sound 2D.
            /// </summary>
            /// <returns>The sound 2 d.</returns>
            /// <param name="name">Name.</param>
            /// <param name="loop">If set to <c>true</c> loop.</param>
            /// <param name="soundType">Sound type.</param>
            /// <param name="volume">Volume.</param>
            /// <param name="pitch">Pitch.</param>
            /// <param name="pan">Pan.</param>
            public float PlaySound2D(string name, SoundType soundType = SoundType.SFX, float volume = -1.0f, bool loop = false, float pitch = 1f, float pan = 0f, bool ignorePause = false, SoundFadeType fadeType = SoundFadeType.NONE, float fadeDuration = 0f, bool storeInCache = true)
            {
                return _Play2D(name, soundType, volume, pitch, loop, pan, ignorePause, fadeType, fadeDuration, storeInCache);
            }

            /// <summary>
            /// This functions handles 3D sounds (sounds whose position can be tracked)
            /// </summary>
            /// <returns>The sound 3 d.</returns>
            /// <param name="name">Name.</param>
            /// <param name="soundType">Sound type.</param>
            /// <param name="go">Go.</param>
            /// <param name="position">Position.</param>
            /// <param name="volume">Volume.</param>
            /// <param name="isLoop">If set to <c>true</c> is loop.</param>
            /// <param name="ignorePause">If set to <c>true</c> ignore pause.</param>
            /// <param name="fadeType">Fade type.</param>
            /// <param name="fadeDuration">Fade duration.</param>
            public float PlaySound3D(string name, SoundType soundType = SoundType.SFX, GameObject go = null, Vector3? position = default(Vector3?), float volume = 1.0f, bool isLoop = false, bool ignorePause = false, SoundFadeType fadeType = SoundFadeType.NONE, float fadeDuration = 0f, bool storeInCache = true)
            {
                return _Play3D(name, soundType, position, volume, isLoop, go, ignorePause,  fadeType, fadeDuration, storeInCache); 
            }

            /// <summary>
            /// Sound with a user-custom AudioSource
            /// </summary>
            /// <returns>The sound with C.</returns>
            /// <param name="audioSource">Audio source.</param>
            /// <param name="name">Name.</param>
            /// <param name="fadeType">Fade type.</param>
            /// <param name="fadeDuration">Fade duration.</param>
            public float PlaySoundExternal(AudioSource audioSource, string name, bool ignorePause = false, bool overrideVolume = false, SoundFadeType fadeType = SoundFadeType.NONE, float fadeDuration = 0f, bool storeInCache = true){
                return _PlayExternalSound(name, audioSource, ignorePause, overrideVolume, fadeType, fadeDuration, storeInCache);
            }

            float _Play2D(string name, SoundType soundType, float volume, float pitch, bool loop, float pan, bool ignorePause = false, SoundFadeType fadeType = SoundFadeType.NONE, float fadeDuration = 0f, bool storeInCache = true)
            {
                if(string.IsNullOrEmpty(name))
                {
                    if(m_IsVerbose){
                        Logger.LogWarning("[SoundManager Log] Someone is trying to play an empty-name sound");
                    }
                    return 0f;
                }

                if(!_AreFreeSources()){
                    Logger.LogError("[SoundManager Log] The Sound Manager hasn´t more free AudioSources. The sound [" + name + "] is not going to be played");
                    return 0f;
                }

                AudioClip ac = _GetAudioClip(name, true, storeInCache);
                if(!ac){
                    Logger.LogError("[SoundManager Log] The sound [" + name + "] does not exist");
                    return 0f;
                }

                // a negative volume takes the volume of the sound type
                volume = (volume >= 0f) ? Mathf.Clamp01(volume) : GetVolume(soundType);
                pitch = Mathf.Clamp(pitch, 0f, 3f);
                pan = Mathf.Clamp(pan, -1f, 1f);

                _Setup2DAudioSourceAndPlay(ac, soundType, volume, pitch, loop, pan, ignorePause, fadeType, fadeDuration, storeInCache);
                return ac.length;
            }

            float _Play3D(string name, SoundType soundType, Vector3? position, float volume, bool isLoop, GameObject go, bool ignorePause, SoundFadeType fadeType, float fadeDuration, bool storeInCache)
            {
                if(string.IsNullOrEmpty(name))
                {
                    if(m_IsVerbose){
                        Logger.LogWarning("[SoundManager Log] Someone is trying to play an empty-name sound");
                    }
                    return 0f;
                }

                if(!_AreFreeSources()){
                    Logger.LogError("[SoundManager Log] The Sound Manager hasn´t more free AudioSources. The sound [" + name + "] is not going to be played");
                    return 0f;
                }

                AudioClip ac = _GetAudioClip(name, true, storeInCache);
                if(!ac){
                    Logger.LogError("[SoundManager Log] The sound [" + name + "] does not exist");
                    return 0f;
                }

                // a negative volume takes the volume of the sound type
                volume = (volume >= 0f) ? Mathf.Clamp01(volume) : GetVolume(soundType);

                _Setup3DAudioSourceAndPlay(ac, soundType, position, volume, isLoop, go, ignorePause, fadeType, fadeDuration, storeInCache);
                return ac.length;
            }



            /// <summary>
            /// Gets an AudioClip.
            /// </summary>
            /// <returns>The audio clip.</returns>
            /// <param name="name">Name.</param>
            /// <param name="loadIfNotExist">If set to <c>true</c> load new AudioClip.</param>
            public AudioClip GetAudioClip(string name, bool loadIfNotExist, bool storeInCache = true){
                AudioClip ac = _GetAudioClip(name, loadIfNotExist, storeInCache);    

                if(ac == null){
                    Logger.LogError("[SoundManager Log] The AudioClip " + name + " doesn't exist. NULL value is returned");
                }
                return ac;
            }

            /// <summary>
            /// Plaies a sound with a single AudioSource
            /// </summary>
            /// <returns>The one shot sound.</returns>
            /// <param name="name">Name.</param>
            /// <param name="volume">Volume.</param>
            /// <param name="ignorePause">If set to <c>true</c> ignore pause.</param>
            public float PlayOneShotSound(string name, float volume = 1.0f, bool ignorePause = false, bool storeInCache = true)
            {
                if (string.IsNullOrEmpty(name))
                {
                    if(m_IsVerbose){
                        Logger.LogWarning("[SoundManager Log] Someone is trying to play an empty-name sound");
                    }
                    return 0f;
                }

                AudioClip ac = _GetAudioClip(name, true, storeInCache);

                if (ac)
                {
                    m_OneShotAudioSource.ignoreListenerPause = ignorePause;

                    float sfxVolume = GetVolume(SoundType.SFX);
                    
                    float finalVolume = Mathf.Min(volume, sfxVolume);

                    m_OneShotAudioSource.PlayOneShot(ac, finalVolume);

                }else{
                    if(m_IsVerbose){
                        Logger.LogWarning("[SoundManager Log] Someone is trying to play an AudioClip that does not exist. AudioClip name: [" + name + "]");
                    }
                    return 0f;
                }
                return ac.length;
            }




            /// <summary>
            /// Sounds with custom AS
            /// </summary>
            /// <returns>The sound with C.</returns>
            /// <param name="name">Name.</param>
            /// <param name="source">Source.</param>
            /// <param name="ignorePause">If set to <c>true</c> ignore pause.</param>
            /// <param name="storeInCache">If set to <c>true</c> store in cache.</param>
            /// <param name="sType">S type.</param>
            /// <param name="overrideVolume">If set to <c>true</c> override volume.</param>

            public float PlaySoundWithCustomAS(string name, AudioSource source, bool ignorePause = false, bool storeInCache = true, SoundType sType = SoundType.SFX, bool overrideVolume = true)
            {
                AudioClip ac = _GetAudioClip(name, true, storeInCache);
                if (ac)
                {
                    float volume = GetVolume(sType);
                    if(overrideVolume){
                        source.volume = volume;
                    }

                    source.ignoreListenerPause = ignorePause;

                    source.clip = ac;
                    source.Play();
                }else{
                    if(m_IsVerbose){
                        Logger.LogWarning("[SoundManager Log] Someone is trying to play an AudioClip that does not exist. AudioClip name: [" + name + "]");
                    }
                    return 0f;
                }
                return ac.length;
            }            

            /// <summary>
            /// Plaies a sound on a given position
            /// </summary>
            /// <returns>The temp3D.</returns>
            /// <param name="name">Name.</param>
            /// <param name="position">Position.</param>
            public float PlayTemp3D(string name, Vector3 position, bool storeInCache = true){

                AudioClip ac = _GetAudioClip(name, true, storeInCache);
                if (ac == null)
                {
                    if(m_IsVerbose){
                        Logger.LogWarning("[SoundManager Log] The sound [" + name + "] does not exist");
                    }
                    return 0f;
                }

                AudioSource.PlayClipAtPoint(ac, position);
                return ac.length;
            }



            /// <summary>
            /// Resume the sound passed by parameter if it is paused
            /// </summary>
            /// <param name="name">Name.</param>
            public void ResumeSound(string name){
                name = Path.GetFileName(name);
                AudioSourceData data = m_SourcesPlaying.Find(a => a.AudioSource.gameObject.name == name);

                if(data == null)
                {
                    if(m_IsVerbose){
                        Logger.LogWarning("[SoundManager Log] Somebody is trying to resume a Sound-Loop that is not currently being played.");
                    }
                }else{
                    _ResumeSound(data);
                }
            }

            /// <summary>
            /// Pause the sound passed by parameter if it is paused
            /// </summary>
            /// <param name="name">Name.</param>
            public void PauseSound(string name){
                name = Path.GetFileName(name);
                AudioSourceData data = m_SourcesPlaying.Find(a => a.AudioSource.gameObject.name == name);

                if(data == null)
                {
                    if(m_IsVerbose){
                        Logger.LogWarning("[SoundManager Log] Somebody is trying to pause a Sound-Loop that is not currently being played.");
                    }
                }else{
                    _PauseSound(data);
                }

            }

            public void StopSound(string name, bool unloadAsset = false, SoundFadeType fadeType = SoundFadeType.NONE, float fadeDuration = 0f){
                // if complete path is passed to the function,
                // get just the file name (it is the name given to the AudioSource GameObject)
                name = Path.GetFileName(name);

                AudioSourceData data = m_SourcesPlaying.Find(a => a.AudioSource.gameObject.name == name);

                if(data == null)
                {
                    if(m_IsVerbose){
                        Logger.LogWarning("[SoundManager Log] Somebody is trying to stop a Sound-Loop that is not currently being played.");
                    }
                }else{
                    SoundFadeController sFC = data.AudioSource.gameObject.GetComponent<SoundFadeController>();

                    // if a fade in or fade out coroutine is running,
                    // then stop it
                    if(sFC){
                        sFC.Stop(true);
                    }

                    // Check fade in / out
                    if(fadeType != SoundFadeType.NONE)
                    {
                        sFC = data.AudioSource.gameObject.AddComponent<SoundFadeController>();

                        if (fadeType == SoundFadeType.FADEIN)
                            sFC.InitStandardFadeIn(fadeDuration, 1f);
                        else if (fadeType == SoundFadeType.FADEOUT)
                            sFC.InitStandardFadeOut(fadeDuration);
                    }

                    StartCoroutine(_StopSound(data, unloadAsset, fadeDuration));
                }
            }

            public void StopSound(AudioSource source, bool unloadAsset = false, SoundFadeType fadeType = SoundFadeType.NONE, float fadeDuration = 0f)
            {
                AudioSourceData data = m_SourcesPlaying.Find(x=> x.AudioSource == source);

                if(data == null)
                {
                    if(m_IsVerbose){
                        Logger.LogWarning("[SoundManager Log] The SoundManager is trying to stop a non-being-played sound");
                    }
                }else{
                    SoundFadeController sFC = data.AudioSource.gameObject.GetComponent<SoundFadeController>();

                    // if a fade in or fade out coroutine is running,
                    // then stop it
                    if(sFC){
                        sFC.Stop(true);
                    }

                    // Check fade in / out
                    if(fadeType != SoundFadeType.NONE)
                    {
                        sFC = data.AudioSource.gameObject.AddComponent<SoundFadeController>();

                        if (fadeType == SoundFadeType.FADEIN)
                            sFC.InitStandardFadeIn(fadeDuration, 1f);
                        else if (fadeType == SoundFadeType.FADEOUT)
                            sFC.InitStandardFadeOut(fadeDuration);
                    }

                    StartCoroutine(_StopSound(data, unloadAsset, fadeDuration));
                }
            }
            /// <summary>
            /// Helper Function. Resume All Sounds (except the ones with ignorePause parameter set to True)
            /// </summary>
            void _ResumeSound(AudioSourceData source)
            {
                SoundFadeController soundFadeController = source.AudioSource.gameObject.GetComponent<SoundFadeController>();

                if(soundFadeController)
                    // resume SoundFadeController
                    soundFadeController.SetPause(false);

                // play sound only when AudioSource and Component are enabled
                if( source.AudioSource.enabled && source.AudioSource.gameObject.activeInHierarchy){
                    source.AudioSource.Play();
                    source.IsPlaying = true;
                }

                // Resume PlaybackObserver
                PlaybackObserver PO = source.AudioSource.gameObject.GetComponent<PlaybackObserver>();

                if(PO){
                    PO.enabled = true;
                }
            }

            /// <summary>
            /// Helper Function. Pause All sounds that does not have the ignorePause flag setted on TRUE.
            /// </summary>
            void _PauseSound(AudioSourceData source)
            {
                // Pause PlaybackObserver
                PlaybackObserver PO = source.AudioSource.gameObject.GetComponent<PlaybackObserver>();
                if(PO){
                    PO.enabled = false;
                }

                // Pause SoundFadeController
                SoundFadeController soundFadeController = source.AudioSource.gameObject.GetComponent<SoundFadeController>();
                if(soundFadeController)
                    soundFadeController.SetPause(true);

                // Pause AudioSource
                source.AudioSource.Pause();
                source.IsPlaying = false;
            }

            IEnumerator _StopSound(AudioSourceData audioSourceData, bool unloadAsset, float delay = 0f)
            {
                if(audioSourceData.AudioSource)
                {
                    // disable PlaybackObserver to avoid the onFinish callback
                    PlaybackObserver PO = audioSourceData.AudioSource.gameObject.GetComponent<PlaybackObserver>();
                    if(PO){
                        PO.enabled = false;
                    }
                }

                
                audioSourceData.IsPlaying = false;

                float internalDelay = 0f;

                // waits for a delay time.
                while(internalDelay < delay){
                    if(!audioSourceData.IsPlaying){
                        internalDelay += Time.deltaTime;
                        yield return null;
                    }else{
                        if(!m_IsVerbose){
                            yield break;
                        }
                        Logger.LogWarning("[SoundManager Log] The source [" + audioSourceData.AudioSource + "] was played again during the stop coroutine. Ignoring stop instruction",audioSourceData.AudioSource.gameObject);
                        yield break;
                    }
                }

                if(m_SourcesPool.Contains(audioSourceData))
                {
                    Logger.LogError("[SoundManager Log] The source that has finished playing a sound [" + audioSourceData.AudioSource.name + "] is not correctly stored in the SoundManager. This shouldn´t ever happen!");
                }else{
                    // remove sourceData of the playing array
                    m_SourcesPlaying.Remove(audioSourceData);

                    // and insert it into the free array
                    m_SourcesPool.Add(audioSourceData);

                    // configure data
                    audioSourceData.SoundType = SoundType.NONE;

                    // cleanup AudioSource
                    if(audioSourceData.AudioSource)
                    {
                        audioSourceData.AudioSource.gameObject.name = "freeAudioSource";
                        audioSourceData.AudioSource.transform.parent = transform;
                        audioSourceData.AudioSource.Stop();

                        // Recuperar el audio clip y liberarlo...
                        // esto solo tiene sentido si existen slots temporales
                        AudioClip ac = audioSourceData.AudioSource.clip;
                        audioSourceData.AudioSource.clip = null;
                        if(unloadAsset || !audioSourceData.StoredInCache)
                        {
                            if(m_IsVerbose){
                                Debug.LogWarning("[SoundManager Log] Unloading AudioClip: [" + ac.name + "]");
                            }
                            AssetLoader.UnloadAsset(ac);
                        }
                    }
                }//END ELSE
            }
            #endregion

            #region PUBLIC_FUNCTIONS_SOUND_MANAGER - IS_PLAYING

            /// <summary>
            /// Determines whether this instance is playing the specified name.
            /// It looks for the name that is gave to the AudioSource.GameObject
            /// It does not check if it is being played with a custom AudioSource
            /// </summary>
            /// <returns><c>true</c> if this instance is playing the specified name; otherwise, <c>false</c>.</returns>
            /// <param name="name">Name.</param>
            public bool IsPlaying(string name){
                bool res = false;
                AudioSourceData source = m_SourcesPlaying.Find(x=> x.AudioSource.name.Equals(name));
                if(source != null){
                    res = source.AudioSource.isPlaying;
                }
                return res;
            }


            /// <summary>
            /// Determines whether this instance is any playing.
            /// This function does NOT check for the external AudioSources
            /// </summary>
            /// <returns><c>true</c> if this instance is any playing; otherwise, <c>false</c>.</returns>
            public bool IsAnyPlaying(){
                bool res = false;
                for(int i = 0; i < m_SourcesPlaying.Count; i++)
                {                
                    res |= m_SourcesPlaying[i].IsPlaying;
                }
                return res;
            }

            public bool IsAnyInternalExternalPlaying(){
                return IsAnyPlaying() || IsAnyExternalPlaying();
            }

            public bool UnloadSoundByName(string soundName){

                bool find = false;

                AudioClip ac = _GetAudioClip(soundName, false, true);
                find = (ac != null);

                if(find){
                    AssetLoader.UnloadAsset(ac);
                }

                return find;
            }


            /// <summary>
            /// Pauses all sounds that does not have the flag ignorePause setted on TRUE.
            /// It also pauses all External Sounds that does not have the flag ignorePause setted on TRUE.
            /// </summary>
            public void PauseAllSounds(){

                for(int i = 0; i < m_SourcesPlaying.Count; i++)
                {   
                    if(!m_SourcesPlaying[i].AudioSource.ignoreListenerPause){
                        _PauseSound(m_SourcesPlaying[i]);
                    }
                }

                for(int j = 0; j < m_ExternalSourcesPlaying.Count; j++)
                {
                    if(!m_ExternalSourcesPlaying[j].AudioSource.ignoreListenerPause){
                        _PauseSound(m_ExternalSourcesPlaying[j]);
                    }
                }

                return;
            }

            /// <summary>
            /// Resumes All Sounds previously Paused (except the ones with ignorePause parameter set to True).
            /// It also Resumes External Sounds previously Paused (except the ones with ignorePause parameter set to True)
            /// </summary>
            public void ResumeAllSounds(){

                int count = m_SourcesPlaying.Count;

                for(int i = 0; i < count; i++)
                {
                    // do not consider ignoreListenerPause sources
                    if(!m_SourcesPlaying[i].AudioSource.ignoreListenerPause){
                        _ResumeSound(m_SourcesPlaying[i]);
                    }
                }

                // do the same for externalSounds
                count = m_ExternalSourcesPlaying.Count;

                for(int j = 0; j < count; j++)
                {
                    if(!m_ExternalSourcesPlaying[j].AudioSource.ignoreListenerPause){
                        _ResumeExternalSound(m_ExternalSourcesPlaying[j].AudioSource);
                    }
                }
            }


            /// <summary>
            /// Stops all sounds immediately.
            /// Stops Internal (or Temporary) Sounds and External ones.
            /// </summary>
            /// <param name="unloadAssets">UnloadAsset: Unloads AudioClip Resource.</param>
            public void StopAllSounds(bool unloadAssets = false){

                List<AudioSourceData> sourcesList = new List<AudioSourceData>();
                sourcesList.AddRange(m_SourcesPlaying);


                StopAllCoroutines();

                int count = sourcesList.Count;

                // Stop All Internal Sounds
                for(int i = 0; i < count; i++)
                {
                    if(sourcesList[i].AudioSource)
                    {
                        SoundFadeController sFC = sourcesList[i].AudioSource.gameObject.GetComponent<SoundFadeController>();

                        // if a fade in or fade out coroutine is running,
                        // then stop it
                        if(sFC){
                            sFC.Stop(true);
                        }
                    }
                    StartCoroutine(_StopSound(sourcesList[i], unloadAssets));
                }

                // Stop All External Sounds
                List<AudioSourceData> externalSourcesList = new List<AudioSourceData>();
                externalSourcesList.AddRange(m_ExternalSourcesPlaying);
                count = externalSourcesList.Count;
                for(int i = 0; i < count; i++)
                {
                    StartCoroutine(_StopExternalSound(externalSourcesList[i], unloadAssets));
                }

            }

            
            #endregion





            #region PRIVATE_FUNCTIONS_VOLUME - CHANGES_GLOBAL_EFFECTS_MANAGEMENT

            /// <summary>
            /// Update the sound volumen on the fly
            /// </summary>
            /// <param name="soundType">Sound type.</param>
            /// <param name="volumeValue">Volume value.</param>
            void _ConfigureVolumeByType(SoundType soundType, float volumeValue)
            {
                for(int i = 0; i < m_SourcesPlaying.Count; i++)
                {
                    if(m_SourcesPlaying[i].SoundType == soundType)
                    {
                        m_SourcesPlaying[i].AudioSource.volume = GetVolume( soundType);
                    }
                }
                for(int i = 0; i < m_ExternalSourcesPlaying.Count; i++)
                {
                    if(m_ExternalSourcesPlaying[i].SoundType == soundType)
                    {
                        m_ExternalSourcesPlaying[i].AudioSource.volume = m_ExternalSourcesPlaying[i].InitialVolume * GetVolume( soundType);
                    }
                }
            }


            #endregion

            #region EXTERNAL_SOURCES_FUNCTIONS
            /// <summary>
            /// Adds the external source.
            /// It's well recommended to add the AudioSources via this function because if there's
            /// not normal Playing sounds being played, this manager won´t be active and so, call the _RemoveExternalAudioSource function
            /// </summary>
            /// <param name="audioSourceData">Audio source data.</param>
            public void AddExternalAudioSource(AudioSource audioSource, SoundType type){
                AudioSourceData audioSourceData = new AudioSourceData(audioSource, type, audioSource.volume);
                _AddAudioSource(audioSourceData);
            }

            /// <summary>
            /// Removes the external audio source.
            /// It's well recommended to remove the AudioSources via this function because if there's
            /// not normal Playing sounds being played, this manager won´t be active and so, call the coroutine _RemoveExternalAudioSource
            /// </summary>
            /// <param name="audioSource">Audio source.</param>
            public void RemoveExternalAudioSource(AudioSource audioSource, bool isDestroying = false){
                _RemoveExternalAudioSource(audioSource, isDestroying);
            }

            void _RemoveExternalAudioSource(AudioSource audioSource, bool isDestroying = false){

                // it can´t be called on a deactivated GameObject. It happens when you are changing scenes
                if(gameObject.activeInHierarchy){
                    StopExternalSound(audioSource, isDestroying);
                }

                AudioSourceData data = m_ExternalSourcesPool.Find(x=>x.AudioSource == audioSource);

                if(m_ExternalSourcesPool.Contains(data)){
                    m_ExternalSourcesPool.Remove(data);
                }

                return;
            }

            void _AddAudioSource(AudioSourceData audioSourceData){
                if(!m_ExternalSourcesPool.Contains(audioSourceData)){
                    m_ExternalSourcesPool.Add(audioSourceData);
                }
                return;
            }

            /// <summary>
            /// Plays the external sound.
            /// </summary>
            /// <returns><c>true</c>, if external sound was played, <c>false</c> otherwise.</returns>
            /// <param name="soundName">Sound name.</param>
            /// <param name="source">Source.</param>
            /// <param name="ignorePause">If set to <c>true</c> ignore pause.</param>
            /// <param name="overrideVolumen">If set to <c>true</c> override volumen.</param>
            /// <param name="fadeType">Fade type.</param>
            /// <param name="fadeDuration">Fade duration.</param>
            float _PlayExternalSound(string soundName, AudioSource source, bool ignorePause, bool overrideVolume, SoundFadeType fadeType = SoundFadeType.NONE, float fadeDuration = 0f, bool storeInCache = true){

                if(string.IsNullOrEmpty(soundName) && m_IsVerbose)
                {
                    Logger.LogWarning("[SoundManager Log] Someone is trying to play an empty-name sound");
                }

                bool existInPlaying = true;
                float length = 0f;

                // check if manager has the desired source
                AudioSourceData data = m_ExternalSourcesPlaying.Find(a=>a.AudioSource == source);

                // if source is not currently being played...
                if(data == null){
                    // check if manager has the desired source
                    data = m_ExternalSourcesPool.Find(a=>a.AudioSource == source);

                    existInPlaying = false;
                }
                // if manager has the sound...
                if(data != null){

                    // re-set volumeValue.
                    // sometimes between sounds, the sound manager changes the volumeValue. Restore it to its original value
                    if(!overrideVolume){
                        data.AudioSource.volume = GetVolume(data.SoundType) * data.InitialVolume;
                    }

                    // if there is a fadeController because a fadeout process is running over sound, cancel it and start a new fade (maybe a fade in process)
                    SoundFadeController sfxFadeController = data.AudioSource.gameObject.GetComponent<SoundFadeController>();
                    if(sfxFadeController)
                        sfxFadeController.Stop(true);

                    if(fadeType != SoundFadeType.NONE){
                        sfxFadeController = data.AudioSource.gameObject.AddComponent<SoundFadeController>();

                        if (fadeType == SoundFadeType.FADEIN)
                            sfxFadeController.Init(SoundFadeType.FADEIN, fadeDuration, 0f, data.InitialVolume);
                        else if (fadeType == SoundFadeType.FADEOUT)
                            sfxFadeController.Init(SoundFadeType.FADEOUT, fadeDuration, data.AudioSource.volume, 0f);
                    }

                    length = PlaySoundWithCustomAS(soundName, data.AudioSource, ignorePause, storeInCache, data.SoundType, overrideVolume);
                    if(length > 0)
                    {
                        if(!existInPlaying){
                            m_ExternalSourcesPlaying.Add(data);
                            m_ExternalSourcesPool.Remove(data);
                        }
                        data.IsPlaying = true;
                        data.StoredInCache = storeInCache;
                    }else if(existInPlaying){
                        m_ExternalSourcesPlaying.Remove(data);
                        m_ExternalSourcesPool.Add(data);
                    }
                }else{
                    Logger.LogError("[SoundManager Log] The manager is trying to Play a non-existing external sound. Has the AudioSource been registered in the Manager at its initialization?. Name: " + source.name);
                }
                return length;
            }


            public void ResumeExternalSound(AudioSource source){
                _ResumeExternalSound(source);
            }

            void _ResumeExternalSound(AudioSource source){
                AudioSourceData data = m_ExternalSourcesPlaying.Find(a=>a.AudioSource == source);

                if(data != null){

                    SoundFadeController soundFadeController = data.AudioSource.gameObject.GetComponent<SoundFadeController>();

                    if(soundFadeController)
                        // resume SoundFadeController
                        soundFadeController.SetPause(false);
                    else
                        // restore playback volume
                        data.AudioSource.volume = GetVolume(data.SoundType) * data.InitialVolume;


                    // play sound only when AudioSource and Component are enabled
                    if( data.AudioSource.enabled && data.AudioSource.gameObject.activeInHierarchy){
                        data.AudioSource.Play();
                        data.IsPlaying = true;
                    }
                }else{
                    Logger.LogError("[SoundManager Log] The manager is trying to resume a non-existing external sound. Name: " + source.name);
                }
            }

            public void PauseExternalSound(AudioSource source){
                AudioSourceData data = m_ExternalSourcesPlaying.Find(a=>a.AudioSource == source);

                if(data != null){
                    _PauseSound(data);
                }else{
                    Logger.LogError("[SoundManager Log] The manager is trying to pause a non-existing external sound. Name: " + source.name);
                }
            }

            /// <summary>
            /// Stops the external sound
            /// </summary>
            /// <param name="source">source.</param>
            /// <param name="isDestroying">If set to <c>true</c> is destroying.</param>
            /// <param name="unloadAsset">If set to <c>true</c> unload asset.</param>
            public void StopExternalSound(AudioSource source, bool isDestroying = false, bool unloadAsset = false, SoundFadeType fadeType = SoundFadeType.NONE, float fadeDuration = 0f){

                // find AudioSource inside External Sources Playing
                AudioSourceData dataPlaying = m_ExternalSourcesPlaying.Find(x=>x.AudioSource == source);

                // if sound is not being played
                if(dataPlaying == null)
                {  
                    if(m_IsVerbose){
                        Logger.LogWarning("[SoundManager Log] The SoundManager is trying to stop a non-being-played sound: " + source.name);
                    }
                    return;
                }

                // Just to check manager integrity
                AudioSourceData dataOnPool = m_ExternalSourcesPool.Find(a=>a.AudioSource == source);

                // if sourceData is not in the list, we have a serious problem
                if(dataOnPool != null){
                    Logger.LogWarning("[SoundManager Log] The source that has finished playing an external sound is not correctly stored in the SoundManager. This shouldn´t ever happen!");
                    return;
                }

                if(isDestroying)
                {
                    StartCoroutine(_StopExternalSound(dataPlaying, unloadAsset));
                    return;
                }

                SoundFadeController sFC = dataPlaying.AudioSource.gameObject.GetComponent<SoundFadeController>();

                // if a fade in or fade out coroutine is running,
                // then stop it
                if(sFC){
                    sFC.Stop(true);
                }

                // Check fade in / out
                if(fadeType != SoundFadeType.NONE)
                {
                    sFC = dataPlaying.AudioSource.gameObject.AddComponent<SoundFadeController>();

                    if (fadeType == SoundFadeType.FADEIN)
                        sFC.Init(SoundFadeType.FADEIN, fadeDuration, 0f, dataPlaying.InitialVolume);
                    else if (fadeType == SoundFadeType.FADEOUT)
                        sFC.Init(SoundFadeType.FADEOUT, fadeDuration, dataPlaying.AudioSource.volume, 0f);
                }

                StartCoroutine(_StopExternalSound(dataPlaying, unloadAsset, fadeDuration));

            }


            IEnumerator _StopExternalSound(AudioSourceData audioSourceData, bool unloadAsset, float delay = 0f){
                audioSourceData.IsPlaying = false;

                float internalDelay = 0f;

                // waits for a delay time.
                while(internalDelay < delay){
                    if(!audioSourceData.IsPlaying){
                        internalDelay += Time.deltaTime;
                        yield return null;
                    }else{
                        if(!m_IsVerbose){
                            yield break;
                        }
                        Logger.LogWarning("[SoundManager Log] The source [" + audioSourceData.AudioSource + "] was played again during the stop coroutine. Ignoring stop instruction",audioSourceData.AudioSource.gameObject);
                        yield break;
                    }
                }

                if(m_ExternalSourcesPool.Contains(audioSourceData))
                {
                    Logger.LogWarning("[SoundManager Log] The source that has finished playing a sound is not correctly stored in the SoundManager. This shouldn´t ever happen!");
                }else{
                    // remove sourceData of the playing array
                    m_ExternalSourcesPlaying.Remove(audioSourceData);

                    // and insert it into the free array
                    m_ExternalSourcesPool.Add(audioSourceData);

                    // cleanup
                    if(audioSourceData.AudioSource)
                        audioSourceData.AudioSource.Stop();
                    if(unloadAsset || !audioSourceData.StoredInCache){
                        if(audioSourceData.AudioSource && audioSourceData.AudioSource.clip){
                            if(m_IsVerbose){
                                Debug.LogWarning("[SoundManager Log] Unloading External AudioClip: [" + audioSourceData.AudioSource.clip.name + "]");
                            }
                            AssetLoader.UnloadAsset(audioSourceData.AudioSource.clip);
                        }
                    }
                }//END ELSE
            }


            #endregion


            #region PUBLIC_FUNCTIONS_EXTERNAL_SOUND_MANAGER - IS_PLAYING

            /// <summary>
            /// Determines whether this instance is playing.
            /// It does not check for the internal (SoundManager) sounds
            /// </summary>
            /// <returns><c>true</c> if this instance is playing the specified name; otherwise, <c>false</c>.</returns>
            /// <param name="name">Name.</param>
            public bool IsPlayingExternal(AudioSource audioSource){
                bool res = false;
                AudioSourceData source = m_ExternalSourcesPlaying.Find(x=> x.AudioSource == audioSource);
                if(source != null){
                    res = source.AudioSource.isPlaying;
                }
                return res;
            }

            /// <summary>
            /// Determines whether the external AudioSource with the desired name GameObject is playing.
            /// </summary>
            /// <returns><c>true</c> if this instance is playing the specified name; otherwise, <c>false</c>.</returns>
            /// <param name="name">Name.</param>
            public bool IsPlayingExternalByName(string name){
                bool res = false;
                AudioSourceData source = m_ExternalSourcesPlaying.Find(x=> x.AudioSource.name.Equals(name));
                if(source != null){
                    res = source.AudioSource.isPlaying;
                }
                return res;
            }



            /// <summary>
            /// Determines whether this instance is any playing.
            /// It only check for the external sources being played
            /// </summary>
            /// <returns><c>true</c> if this instance is any playing; otherwise, <c>false</c>.</returns>
            public bool IsAnyExternalPlaying(){
                bool res = false;
                for(int i = 0; i < m_ExternalSourcesPlaying.Count; i++)
                {                
                    res |= m_ExternalSourcesPlaying[i].IsPlaying;
                }
                return res;
            }


            #endregion

            #region MISCELLANEOUS_FUNCTIONS

            public void PrintCachedSounds(){
                int count = 0;
                Logger.Log("[SoundManager Log] Sounds in cache: ");
                foreach(AudioClip ac in m_SoundsInCache)
                {
                    Logger.Log(count + ".- Name: [" + ac.name + "]");
                    count++;
                }
                Logger.Log("##################################");
            }

            /// <summary>
            /// This function should be called when changing the scene. Otherwise,
            /// we will have a bunch of referencses for destroyed AudioClips...
            /// </summary>
            public void ReleaseAllAudioClips(){

                StopAllSounds(false);

                m_SoundsInCache.Clear();

                CheckIntegrity();

            }
            #region MEMORY_MANAGEMENT_AUDIO_CLIPS

            public float GetMemoryAllocatedInBytes(){
                float memory = 0;
                for(LinkedListNode<AudioClip> currNode = m_SoundsInCache.First; currNode != null; currNode = currNode.Next)
                {
                    memory += Profiler.GetRuntimeMemorySize(currNode.Value);
                }
                return memory;
            }

            #endregion
            #endregion
        }
    }
}

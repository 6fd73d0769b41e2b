/*
 * Plays queued cutscenes of four kinds (sprite frame sequences, movie textures, narration screens
 * and in-game animation sequences) through the shared VideoType interface. Names are resolved to
 * VideoType objects and queued, often through a named Sequence. Each Update starts the next queued
 * item when nothing is playing or the current one has finished, copies its frame and alpha to a
 * RawImage, and swaps the AudioSource clip when a new one appears. It also polls skip input and
 * forwards subtitle messages and triggers to MessageMgr and TriggerHandler. Narration videos call
 * back into the singleton to toggle the background object, sometimes one frame later, and a
 * callback given to PlaySequence runs when the queue runs dry.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Update checks for this AudioSource before use, but Stop fetches it and calls Stop on it without
/// a check.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class FullMotionVideo : Menu_Base
{
    /// <summary>
    /// Payload returned by GetEventData. Update fires each trigger and posts msg to MessageMgr, and
    /// either field may stay null.
    /// </summary>
    public class EventData
    {
        public string[] triggers = null;
        public MessageMgr.Message msg = null;
    }
    /// <summary>
    /// Invoked once by AttemptToPlayFromQueue when it finds the queue empty, then cleared.
    /// </summary>
    public delegate void SequenceEndCallback();

    //Implement your own subclass of this
    public abstract class VideoType
    {
        /// <summary>
        /// Update polls these each frame in this order: IsPlaying, GetCurrentFrame, GetFrameAlpha,
        /// GetCurrentSound, optionally Skip, then GetEventData.
        /// </summary>
        public abstract bool IsPlaying();
        public abstract Texture GetCurrentFrame();
        public abstract AudioClip GetCurrentSound();
        public abstract EventData GetEventData();
        public abstract void Play();
        public abstract void Stop();
        public abstract void Skip();
        
        /// <summary>
        /// True while a stop has begun but not finished. FullMotionVideo.Stop then returns without
        /// tearing down, and Update stops the associated music.
        /// </summary>
        public virtual bool IsStopPending() { return false; }

        /// <summary>
        /// Used as the alpha of m_videoFrame's color; the default is fully opaque.
        /// </summary>
        public virtual float GetFrameAlpha()
        {
            return 1.0f;
        }
    }

    /// <summary>
    /// Shows frames[i] until the time since Play reaches frameEndTimes[i], and plays sounds[i] for
    /// the same index. The last end time marks the end of the clip.
    /// </summary>
    [System.Serializable]
    public class SpriteVideo : VideoType
    {
        public Texture[] frames;
        public AudioClip[] sounds;
        /// <summary>
        /// Cumulative seconds since Play, one per frame. It must not be empty, because IsPlaying
        /// reads its last entry.
        /// </summary>
        public float[] frameEndTimes;

        /// <summary>
        /// Localization keys. Subtitle i is emitted when the time since Play reaches
        /// subShowTimes[i]; subtitleType and subtitleDurations may be shorter, falling back to
        /// Dialog and 0.
        /// </summary>
        [LocalizationField]
        public string[] subtitles;
        public MessageMgr.MessageType[] subtitleType;
        public float[] subShowTimes;
        public float[] subtitleDurations;

        float startTime = 0.0f;
        bool playing;

        /// <summary>
        /// Both indices stay at -1 until Play, so Play must run before the getters are polled.
        /// </summary>
        int nextSubtitle = -1;
        int currentFrame = -1;

        public override bool IsPlaying()
        {
            // Once past the final end time, playing is cleared for good until the next Play. With
            // frameEndTimes {1, 2.5, 4}, it reports false after 4 s.
            if (Time.time > startTime + frameEndTimes[frameEndTimes.Length - 1])
            {
                playing = false;
            }
            return playing;
        }

        public override Texture GetCurrentFrame()
        {
            if (currentFrame >= frameEndTimes.Length) return null;
            // Advances at most one frame per call. With {0.5, 1.0}, the first call after 0.5 s
            // moves from frame 0 to 1, and any frame shorter than one Update lags behind.
            if ((Time.time - startTime) >= frameEndTimes[currentFrame])
            {
                currentFrame++;
            }
            if (currentFrame >= frames.Length) return null;
            return frames[currentFrame];
        }

        public override AudioClip GetCurrentSound()
        {
            // Update restarts the AudioSource only when this clip differs from the one loaded, so
            // a clip repeated across consecutive frames keeps playing.
            if (currentFrame >= frameEndTimes.Length) return null;
            if (currentFrame >= sounds.Length) return null;
            return sounds[currentFrame];
        }

        public override EventData GetEventData()
        {
            // Emits at most one subtitle per call, in order, each once. With subShowTimes {0, 3},
            // the first appears on the first poll and the second at 3 s. subtitles must be at
            // least as long as subShowTimes.
            if (nextSubtitle >= subShowTimes.Length) return null;
            if ((Time.time - startTime) >= subShowTimes[nextSubtitle])
            {
                MessageMgr.MessageType messageType = MessageMgr.MessageType.Dialog;
                if (subtitleType.Length > nextSubtitle) messageType = subtitleType[nextSubtitle];
                float duration = 0;
                if (subtitleDurations.Length > nextSubtitle) duration = subtitleDurations[nextSubtitle];
                EventData ret = new EventData();
                ret.msg = new MessageMgr.Message(LocalizationSys.GetWithKey(subtitles[nextSubtitle]), messageType, Color.white, duration);
                nextSubtitle++;
                return ret;
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Resets every counter, so the same object can be replayed.
        /// </summary>
        public override void Play()
        {
            nextSubtitle = 0;
            currentFrame = 0;
            startTime = Time.time;
            playing = true;
        }
        
        public override void Stop()
        {
            playing = false;
        }

        public override void Skip()
        {
            Stop();
        }
    }

    /// <summary>
    /// Wraps a MovieTexture: the texture itself is the frame, its audioClip is the sound, and the
    /// movie reports when playback ends. Subtitle timing matches SpriteVideo.
    /// </summary>
    [System.Serializable]
    public class FullMotionVideoType : VideoType
    {
        public MovieTexture m_movie;

        [LocalizationField]
        public string[] subtitles;
        public MessageMgr.MessageType[] subtitleType;
        public float[] subShowTimes;
        public float[] subtitleDurations;

        float startTime = 0.0f;
        int nextSubtitle = -1;

        public override bool IsPlaying()
        {
            return m_movie.isPlaying;
        }

        public override Texture GetCurrentFrame()
        {
            // Returns the movie texture itself, so the RawImage shows it as it plays.
            return m_movie;
        }

        public override AudioClip GetCurrentSound()
        {
            return m_movie.audioClip;
        }

        public override EventData GetEventData()
        {
            if (nextSubtitle >= subShowTimes.Length) return null;
            if ((Time.time - startTime) >= subShowTimes[nextSubtitle])
            {
                MessageMgr.MessageType messageType = MessageMgr.MessageType.Dialog;
                if (subtitleType.Length > nextSubtitle) messageType = subtitleType[nextSubtitle];
                float duration = 0;
                if (subtitleDurations.Length > nextSubtitle) duration = subtitleDurations[nextSubtitle];
                EventData ret = new EventData();
                ret.msg = new MessageMgr.Message(LocalizationSys.GetWithKey(subtitles[nextSubtitle]), messageType, Color.white, duration);
                nextSubtitle++;
                return ret;
            } else {
                return null;
            }
        }
        
        /// <summary>
        /// startTime is taken here, and subShowTimes are offsets from it.
        /// </summary>
        public override void Play()
        {
            m_movie.Play();
            nextSubtitle = 0;
            startTime = Time.time;
        }
        
        public override void Stop()
        {
            m_movie.Stop();
        }

        /// <summary>
        /// Identical to Stop; the next Update sees IsPlaying false and moves on in the queue.
        /// </summary>
        public override void Skip()
        {
            m_movie.Stop();
        }
    }

    /// <summary>
    /// Shows a background with a fullscreen text message. It fades in over fadeDuration, shows the
    /// text afterwards, and fades out on Stop. It has no end of its own: it plays until stopped or
    /// skipped.
    /// </summary>
    [System.Serializable]
    public class NarrationVideo : VideoType
    {
        public string m_name;
        public bool hasFadeEffects = true;
        public Texture m_narrationBackground;
        float fadeDuration = 1.0f;

        [LocalizationField]
        public string m_narrationText;

        bool playing;
        bool hasSetText;

        /// <summary>
        /// Quantizes alpha to steps of 1/4, so it only takes the values 0, 0.25, 0.5, 0.75 and 1.
        /// </summary>
        int fadeChopper = 4;

        MessageMgr.Message cachedMsg = null;

        float playStart;

        /// <summary>
        /// -1 means no fade-out; Stop sets it to the current time when a fade-out starts.
        /// </summary>
        float fadeOutingStart = -1.0f;

        /// <summary>
        /// When set, each alpha query activates the background immediately.
        /// </summary>
        public bool hasOpaqueFade;

        public override bool IsPlaying()
        {
            // Cleared only by Stop without fades, or by GetFrameAlpha when the fade-out completes.
            return playing;
        }

        public override Texture GetCurrentFrame()
        {
            return m_narrationBackground;
        }

        /// <summary>
        /// Also drives state: the fade-out only ends here, so this must be polled every frame, as
        /// Update does.
        /// </summary>
        public override float GetFrameAlpha()
        {
            if (!hasFadeEffects) return 1.0f;
            
            if (hasOpaqueFade) if (FullMotionVideo.GetInstance()) FullMotionVideo.GetInstance().FrameDelayedBackgroundOperation(true, 0);
            if (fadeOutingStart > 0)
            {
                // Fade-out example with fadeDuration 1, 0.6 s after Stop: 1 - 0.6 = 0.4, 0.4 * 4 =
                // 1.6 rounds to 2, and 2 / 4 gives alpha 0.5.
                float result = (Time.time - fadeOutingStart);
                if (result >= fadeDuration)
                {
                    playing = false;
                    fadeOutingStart = -1.0f;
                    // Background deactivation is deferred one frame through Update's counter.
                    FullMotionVideo.GetInstance().FrameDelayedBackgroundOperation(false, 1);
                }
                result = 1.0f - Mathf.Min(fadeDuration, result) / fadeDuration;
                result = Mathf.Round(result * fadeChopper) / fadeChopper;
                return result;
            }
            else
            {
                // Fade-in example 0.3 s after Play: 0.3 * 4 = 1.2 rounds to 1, giving alpha 0.25.
                float result = (Time.time - playStart);
                result = Mathf.Min(fadeDuration, result) / fadeDuration;
                result = Mathf.Round(result * fadeChopper) / fadeChopper;
                return result;
            }
        }

        public override AudioClip GetCurrentSound()
        {
            return null;
        }

        /// <summary>
        /// True during the fade-out, so FullMotionVideo.Stop waits until the fade finishes.
        /// </summary>
        public override bool IsStopPending()
        {
            if (fadeOutingStart > 0) return true;
            return false;
        }

        public override EventData GetEventData()
        {
            // Text is withheld until the fade-in ends, then emitted once with infinite duration.
            // The message is cached so that Stop can terminate it.
            if (Time.time < playStart + fadeDuration) return null;
            if (!hasSetText)
            {
                hasSetText = true;
                cachedMsg = new MessageMgr.Message(LocalizationSys.GetWithKey(m_narrationText) + "\n\n   -" + LocalizationSys.GetWithKey("ID2488"), MessageMgr.MessageType.Fullscreen, Color.white, float.PositiveInfinity, false, true, true);
                return new EventData(){ msg = cachedMsg };
            }
            return null;
        }
        
        public override void Play()
        {
            playing = true;
            hasSetText = false;
            playStart = Time.time;
            fadeOutingStart = -1.0f;
        }
        
        /// <summary>
        /// Repeated calls during a fade-out are ignored. Otherwise it terminates the message, then
        /// either starts the fade-out or ends play at once with the background hidden next frame.
        /// </summary>
        public override void Stop()
        {
            if (fadeOutingStart > 0) return;
            
            if (cachedMsg != null)
            {
                cachedMsg.Terminated = true;
            }
            if (hasFadeEffects)
            {
                fadeOutingStart = Time.time;
            }
            else
            {
                playing = false;
                FullMotionVideo.GetInstance().FrameDelayedBackgroundOperation(false, 1);
            }
        }

        /// <summary>
        /// Ignored before the text appears. The first skip completes the typing text, and a later
        /// skip stops.
        /// </summary>
        public override void Skip()
        {
            if (!hasSetText) return;
            if (MessageMgr.GetInstance().GetIfTypingTextNotCompleted())
            {
                MessageMgr.GetInstance().CompleteTypingText();
            }
            else
            {
                Stop();
            }
        }
    }

    /// <summary>
    /// Delegates to a scene AnimationSequencerSys. It supplies no frame, sound or events, and its
    /// playing state comes from the sequencer.
    /// </summary>
    [System.Serializable]
    public class InGameSequence : VideoType
    {
        public string m_name;
        public AnimationSequencerSys m_aniSeqSys;

        public override bool IsPlaying()
        {
            if (m_aniSeqSys)
            {
                return m_aniSeqSys.IsPlaying;
            }
            else
            {
                Debug.LogWarning("Can't access AnimationSequencerSys at " + m_name);
            }
            return false;
        }

        public override Texture GetCurrentFrame()
        {
            return null;
        }

        public override AudioClip GetCurrentSound()
        {
            return null;
        }

        public override EventData GetEventData()
        {
            return null;
        }
        
        /// <summary>
        /// Removes disableOnLaunch so the object stays active, and turns off auto and manual skip
        /// so that skipping goes through FullMotionVideo, then launches.
        /// </summary>
        public override void Play()
        {
            if (m_aniSeqSys)
            {
                disableOnLaunch dol = m_aniSeqSys.GetComponent<disableOnLaunch>();
                if (dol) Destroy(dol);
                m_aniSeqSys.gameObject.SetActive(true);
                m_aniSeqSys.DisableAutoSkip();
                m_aniSeqSys.PreventManualSkip();
                m_aniSeqSys.Launch();
            }
            else
            {
                Debug.LogWarning("Can't access AnimationSequencerSys at " + m_name);
            }
        }
        
        /// <summary>
        /// Deactivates the sequencer's object and calls AutoSkip on it.
        /// </summary>
        public override void Stop()
        {
            if (m_aniSeqSys)
            {
                m_aniSeqSys.gameObject.SetActive(false);
                m_aniSeqSys.AutoSkip();
            }
            else
            {
                Debug.LogWarning("Can't access AnimationSequencerSys at " + m_name);
            }
        }

        public override void Skip()
        {
            Stop();
        }
    }

    /// <summary>
    /// Pairs the sprite and movie versions of one clip under a name; a CurrentMovieType selects
    /// which is played.
    /// </summary>
    [System.Serializable]
    public class VideoContainer
    {
        public string m_name;
        public SpriteVideo m_sprite;
        public FullMotionVideoType m_video;
    }
    public List<VideoContainer> m_movies = new List<VideoContainer>();

    public List<NarrationVideo> m_narrations = new List<NarrationVideo>();

    public List<InGameSequence> m_inGameSequences = new List<InGameSequence>();

    public enum CurrentMovieType
    {
        SpriteMovie,
        FullMotionMovie
    }
    public CurrentMovieType m_currentMovieType = CurrentMovieType.SpriteMovie;

    public RawImage m_videoFrame;
    /// <summary>
    /// The item being played. Null means idle, and Update then pulls from the queue.
    /// </summary>
    VideoType currentMovie;

    /// <summary>
    /// Set in Awake and cleared by OnDestroy only if it still points here. GetInstance falls back
    /// to FindObjectOfType.
    /// </summary>
    static FullMotionVideo instance;
    static public FullMotionVideo GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<FullMotionVideo>();
        }
        return instance;
    }
    
    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public bool IsStillFrameDisplayOpen()
    {
        // Returns false if any of the three references is unassigned, even when the others are
        // shown.
        if ((!stillFrameDisplay) || (!underlyingStillFrameDisplay) || (!m_videoFrame)) return false;
        return (stillFrameDisplay.gameObject.activeSelf && stillFrameDisplay.color.a > 0.0f) || underlyingStillFrameDisplay.gameObject.activeSelf || m_videoFrame.gameObject.activeSelf;
    }
    public RawImage stillFrameDisplay;
    public RawImage underlyingStillFrameDisplay;
    public GameObject fmvSkipMsg;
    public GameObject background;
    /// <summary>
    /// While true, Update calls Skip on the current item every frame.
    /// </summary>
    public bool ForceSkipAll { get; set; }

    /// <summary>
    /// Frames left before a deferred background change; values of 0 or below mean nothing is
    /// pending.
    /// </summary>
    int _bgSetFramesLeft = -1;
    bool _bgSetTo = false;

    public System.Type CurrentVideoType()
    {
        if (currentMovie == null) return null;
        return currentMovie.GetType();
    }

    public VideoContainer GetVideoContainer(string query)
    {
        for (int i = 0; i < m_movies.Count; i++)
        {
            if (m_movies[i].m_name == query) return m_movies[i];
        }
        return null;
    }

    public VideoType GetNarration(string query)
    {
        for (int i = 0; i < m_narrations.Count; i++)
        {
            if (m_narrations[i].m_name == query) return m_narrations[i];
        }
        return null;
    }

    public VideoType GetInGameSequence(string query)
    {
        for (int i = 0; i < m_inGameSequences.Count; i++)
        {
            if (m_inGameSequences[i].m_name == query) return m_inGameSequences[i];
        }
        return null;
    }

    public VideoType GetInterface(VideoContainer con)
    {
        return GetInterface(con, m_currentMovieType);
    }

    /// <summary>
    /// Returns null for an unknown type or an unassigned field.
    /// </summary>
    public VideoType GetInterface(VideoContainer con, CurrentMovieType mt)
    {
        if (mt == CurrentMovieType.SpriteMovie)
        {
            return con.m_sprite;
        }
        else if (mt == CurrentMovieType.FullMotionMovie)
        {
            return con.m_video;
        }
        return null;
    }

    public VideoType GetGeneric(string query)
    {
        return GetGeneric(query, m_currentMovieType);
    }

    /// <summary>
    /// Lookup precedence is narrations, then in-game sequences, then containers. A name shared
    /// across lists resolves to the first match.
    /// </summary>
    public VideoType GetGeneric(string query, CurrentMovieType mt)
    {
        VideoType video = GetNarration(query);
        if (video != null) return video;
        video = GetInGameSequence(query);
        if (video != null) return video;
        VideoContainer container = GetVideoContainer(query);
        if (container != null) return GetInterface(container, mt);
        return null;
    }
    
    /// <summary>
    /// Unknown names are ignored silently.
    /// </summary>
    public void Play(string mov)
    {
        VideoContainer container = GetVideoContainer(mov);
        if (container != null)
        {
            Play(GetInterface(container));
        }
    }

    public void Play(string mov, CurrentMovieType tp)
    {
        VideoContainer container = GetVideoContainer(mov);
        if (container != null)
        {
            Play(container, tp);
        }
    }

    public void Play(VideoContainer mov, CurrentMovieType tp)
    {
        Play(GetInterface(mov, tp));
    }

    /// <summary>
    /// Replaces currentMovie without stopping the previous item; null leaves the component idle.
    /// </summary>
    public void Play(VideoType mov)
    {
        currentMovie = mov;
        if (currentMovie != null)
        {
            currentMovie.Play();
        }
    }

    public void Stop()
    {
        if (currentMovie != null)
        {
            // Returns early during a narration fade-out. The teardown happens once Update sees
            // IsPlaying false and calls Stop again.
            if (currentMovie.IsStopPending()) return;
            currentMovie.Stop();
            GetComponent<AudioSource>().Stop();
            currentMovie = null;
            if (m_videoFrame)
            {
                m_videoFrame.gameObject.SetActive(false);
            }
            // Also ends any dialog, so each stop closes open dialog.
            DialogMgr.GetInstance().EndDialog();
        }
    }
    
    public bool IsCurrentlyPlayingNarration()
    {
        // Requires the menu to be open as well, and matches the exact NarrationVideo type.
        if (!IsMenuOpen()) return false;
        if (currentMovie != null && currentMovie.GetType() == typeof(NarrationVideo))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// frameC 0 applies immediately; otherwise the change is stored and Update counts it down.
    /// frameC 1 applies on the next Update, and a new call overwrites a pending one.
    /// </summary>
    public void FrameDelayedBackgroundOperation(bool modeTo, int frameC)
    {
        GameObject bg = FullMotionVideo.GetInstance().background;
        if (frameC == 0)
        {
            if (bg) bg.SetActive(modeTo);
        }
        else
        {
            _bgSetFramesLeft = frameC;
            _bgSetTo = modeTo;
        }
    }

    public AudioClip narrationMusicTrack;
    /// <summary>
    /// Only narration items register narrationMusicTrack. currentMovie must be non-null, as it is
    /// right after Play.
    /// </summary>
    public void PlayAssocMusic()
    {
        if (currentMovie.GetType() == typeof(NarrationVideo) && InGameMusicSys.GetInstance())
        {
            InGameMusicSys.GetInstance().RegisterEvent(narrationMusicTrack, true);
        }
    }
    public void StopAssocMusic()
    {
        if (InGameMusicSys.GetInstance())
        {
            InGameMusicSys.GetInstance().ClearEvent();
        }
    }

    List<VideoType> queue = new List<VideoType>();
    /// <summary>
    /// Makes StopAssocMusic run once per drained queue rather than on every idle frame.
    /// </summary>
    bool queueEnded = true;
    public void ClearQueue()
    {
        queue.Clear();
    }
    public void AddToQueue(string mov)
    {
        AddToQueue(mov, m_currentMovieType);
    }

    public void AddToQueue(string mov, CurrentMovieType tp)
    {
        VideoContainer container = GetVideoContainer(mov);
        if (container != null)
        {
            VideoType video = GetInterface(container, tp);
            if (video != null) queue.Add(video);
        }
    }

    public void AddToQueue(VideoType mov)
    {
        queue.Add(mov);
    }

    public VideoType GetMovieFromQueue(int ind)
    {
        return queue[ind];
    }
    public void RemoveFromQueue(int ind)
    {
        queue.RemoveAt(ind);
    }

    /// <summary>
    /// Returns true only when a new item starts. A null entry from an unresolved name is dropped
    /// and returns false, so the next item waits until the following Update.
    /// </summary>
    public bool AttemptToPlayFromQueue()
    {
        if (queue.Count == 0)
        {
            if (seqEndCb != null)
            {
                seqEndCb();
                seqEndCb = null;
            }
            if (!queueEnded)
            {
                queueEnded = true;
                StopAssocMusic();
            }
            return false;
        }
        VideoType next = GetMovieFromQueue(0);
        RemoveFromQueue(0);
        if (next != null)
        {
            Play(next);
            PlayAssocMusic();
            queueEnded = false;
            return true;
        }
        return false;
    }

    [System.Serializable]
    public class Sequence
    {
        public string m_name;
        public string[] sequence;
    }
    public List<Sequence> m_sequences = new List<Sequence>();

    SequenceEndCallback seqEndCb = null;
    /// <summary>
    /// The callback is stored even if the name is not found. The current item is not stopped: the
    /// refilled queue starts after it ends. Unresolved names enqueue null.
    /// </summary>
    public void PlaySequence(string query, SequenceEndCallback cb = null)
    {
        seqEndCb = cb;
        for (int i = 0; i < m_sequences.Count; i++)
        {
            if (m_sequences[i].m_name == query)
            {
                ClearQueue();
                for (int j = 0; j < m_sequences[i].sequence.Length; j++)
                {
                    AddToQueue(GetGeneric(m_sequences[i].sequence[j]));
                }
                if (queue.Count > 0 && MessageMgr.GetInstance())
                {
                    MessageMgr.GetInstance().ShowSkipMessage();
                }
                return;
            }
        }
        Debug.LogWarning("Couldn't play sequence: " + query + ", because it wasn't found.");
    }

    /// <summary>
    /// Stops the current item and clears the queue. The next Update finds the queue empty and fires
    /// the sequence callback.
    /// </summary>
    public void SendSkip()
    {
        CloseMenu();
    }
        
    public override void CloseMenu()
    {
        Stop();
        ClearQueue();
    }
    
    /// <summary>
    /// Open if a still display is active, an item is playing, items are queued, or any active
    /// AnimationSequencerSys is playing. aniSeqs comes from Start.
    /// </summary>
    public override bool IsMenuOpen()
    {
        if (stillFrameDisplay && stillFrameDisplay.gameObject.activeInHierarchy) return true;
        if (underlyingStillFrameDisplay && underlyingStillFrameDisplay.gameObject.activeInHierarchy) return true;
        if (currentMovie != null && currentMovie.IsPlaying()) return true;
        if (queue.Count > 0) return true;
        for (int i = 0; i < aniSeqs.Length; i++)
        {
            if (aniSeqs[i] == null) continue;
            if (!aniSeqsGOs[i].activeInHierarchy) continue;
            if (aniSeqs[i].IsPlaying) return true;
        }
        return false;
    }

    AnimationSequencerSys[] aniSeqs;
    GameObject[] aniSeqsGOs;
    void Start()
    {
        // FindObjectsOfTypeAll also returns inactive objects. Their GameObjects are cached for the
        // activeInHierarchy checks.
        aniSeqs = Resources.FindObjectsOfTypeAll<AnimationSequencerSys>();
        aniSeqsGOs = new GameObject[aniSeqs.Length];
        for (int i = 0; i < aniSeqs.Length; i++)
        {
            aniSeqsGOs[i] = aniSeqs[i].gameObject;
        }
    }

    bool _lastVis = false;
    /// <summary>
    /// Hiding is debounced. Once shown, the message stays at least 2 s while the menu is open, or
    /// 0.05 s otherwise. It is never shown during narration, and the localized line is refreshed on
    /// each change.
    /// </summary>
    public bool SetSkipMessageVisibility
    {
        get
        {
            if (fmvSkipMsg)
            {
                return fmvSkipMsg.activeInHierarchy;
            }
            return false;
        }
        set
        {
            if (!value)
            {
                if (IsMenuOpen())
                {
                    if (Time.time - lastActiv < 2) return;
                }
                else
                {
                    if (Time.time - lastActiv < 0.05f) return;
                }
            }
            else
            {
                lastActiv = Time.time;
            }
            if (value && GetInstance().IsCurrentlyPlayingNarration()) return;
            if (_lastVis != value)
            {
                if (fmvSkipMsg)
                {
                    fmvSkipMsg.SetActive(value);
                    fmvSkipMsg.GetComponentInChildren<uiLocLine>(true).SetLocLine();
                }
                _lastVis = value;
            }
        }
    }

    float lastActiv = -1.0f;

    float skipKeyDownTime = -1.0f;
    void Update()
    {
        // Requests hiding every frame. The debounce keeps the message visible while input keeps
        // re-showing it.
        SetSkipMessageVisibility = false;
        
        // Counts down a deferred background change; with frameC 1 it applies on the next Update.
        if (_bgSetFramesLeft > 0)
        {
            _bgSetFramesLeft--;
            if (_bgSetFramesLeft <= 0) FrameDelayedBackgroundOperation(_bgSetTo, 0);
        }
        
        if (currentMovie != null && currentMovie.IsStopPending())
        {
            StopAssocMusic();
        }

        // Idle with an empty queue ends the frame; past this line currentMovie is non-null.
        if (currentMovie == null && !AttemptToPlayFromQueue()) return;

        if (!currentMovie.IsPlaying())
        {
            Stop();
            // A finished item is torn down and the next one starts in the same frame.
            if (!AttemptToPlayFromQueue()) return;
        }

        if (m_videoFrame)
        {
            m_videoFrame.texture = currentMovie.GetCurrentFrame();
            m_videoFrame.color = new Color(1, 1, 1, currentMovie.GetFrameAlpha());
            // The RawImage is hidden whenever the item supplies no texture.
            m_videoFrame.gameObject.SetActive(m_videoFrame.texture != null);
        }
        if (GetComponent<AudioSource>())
        {
            AudioClip next = currentMovie.GetCurrentSound();
            if (next != null && next != GetComponent<AudioSource>().clip)
            {
                GetComponent<AudioSource>().clip = next;
                GetComponent<AudioSource>().Play();
            }
        }

        bool skip = false;
        // During narration a single press calls Skip. Otherwise, holding skip or Use for over 1 s
        // closes the whole menu: from a press at 10.0 s, the first frame after 11.0 s calls
        // SendSkip.
        if (IsCurrentlyPlayingNarration())
        {
            skip = InputManager.GetInstance().GetSkipKeyDown()
                || InputManager.GetInstance().GetButtonDown("Use");
        }
        else
        {
            if (InputManager.GetInstance().GetEscKeyDown(false) || Input.GetKey(KeyCode.Return))
            {
                SetSkipMessageVisibility = true;
            }
            if (InputManager.GetInstance().GetSkipKeyDownHold()
                || InputManager.GetInstance().GetButton("Use"))
            {
                SetSkipMessageVisibility = true;
                if (skipKeyDownTime < 0)
                {
                    skipKeyDownTime = Time.time;
                }
                else
                {
                    if (Time.time - skipKeyDownTime > 1.0f)
                    {
                        skipKeyDownTime = -1.0f;
                        SendSkip();
                        return;
                    }
                }
            }
            else
            {
                skipKeyDownTime = -1.0f;
            }
        }
        if (skip || ForceSkipAll)
        {
            currentMovie.Skip();
        }
        // Triggers fire with this GameObject as the source; messages are dropped if MessageMgr is
        // absent.
        EventData data = currentMovie.GetEventData();
        if (data != null)
        {
            if (data.triggers != null)
            {
                for (int i = 0; i < data.triggers.Length; i++)
                {
                    TriggerHandler.FireTrigger(this.gameObject, data.triggers[i], true, true);
                }
            }
            if (data.msg != null && MessageMgr.GetInstance())
            {
                MessageMgr.GetInstance().AddMessage(data.msg);
            }
        }
    }
}

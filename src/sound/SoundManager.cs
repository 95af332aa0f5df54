/*
 * Plays background music and sound effects through AudioSources assigned in the inspector, as one
 * shared instance that survives scene loads. Awake makes the first copy the shared instance and
 * builds the clip list, and Start applies the stored music and effect options. Music and effect
 * on/off is kept in two flags, and BgmOn and EffectOn recheck the stored LocalServer options
 * before turning sound on. Effects go to the first idle source out of four. Tap sounds are
 * rate-limited by a timer that action() feeds and rotate through a pool of sources. StartLoadBgm
 * starts a chain of coroutines that load music clips one after another and sets isLoadBgm when the
 * chain ends.
 */
namespace com.alrivex.battlecat.sound
{
    using com.alrivex.battlecat.server;
    using System;
    using System.Collections;
    using UnityEngine;

    public class SoundManager : MonoBehaviour
    {
        public static SoundManager instance = null;
        public AudioSource bgmSource;
        public AudioSource effectSource1;
        public AudioSource effectSource2;
        public AudioSource effectSource3;
        public AudioSource[] efxTapSouce;
        /// <summary>
        /// Next slot in efxTapSouce to use for a tap sound; it cycles 0 to 4.
        /// </summary>
        private int m_nTapSoundIndex;
        public AudioSource efxSource;
        private SoundClipList m_pClipList;
        private bool m_bLoadBgm;
        /// <summary>
        /// Time banked for tap sounds: action() adds to it and each played tap spends 0.1.
        /// </summary>
        private float m_fTapTimer;
        private bool m_bLoadingBgm;
        private bool m_bBgm = true;
        private bool m_bEffect = true;
        private bool m_bLoadEffect = true;
        /// <summary>
        /// Starts at -1 so the first NextBgm accepts any of the three tracks.
        /// </summary>
        private int m_nCurrentBgm = -1;
        /// <summary>
        /// Index of the next music clip to load; loading starts at 1 and stops after 3.
        /// </summary>
        private int m_nLoadBgmCount = 1;

        private void Awake()
        {
            // The first instance becomes the shared one and owns the clip list; a later copy
            // destroys its own GameObject so only one manager stays.
            if (instance == null)
            {
                instance = this;
                this.m_pClipList = new SoundClipList();
                this.m_pClipList.init();
            }
            else if (instance != this)
            {
                Destroy(base.gameObject);
            }
            // Runs in both branches, so the surviving manager is kept across scene loads.
            DontDestroyOnLoad(base.gameObject);
        }

        private void Start()
        {
            // Both branches go through the same On/Off methods the options screen would use, so
            // the flags and bgmSource.mute match the stored options from the first frame.
            if (LocalServer.getInstance().getLocalOption.isBgm)
            {
                instance.BgmOn();
            }
            else
            {
                instance.BgmOff();
            }
            if (LocalServer.getInstance().getLocalOption.isFx)
            {
                instance.EffectOn();
            }
            else
            {
                instance.EffectOff();
            }
        }

        public void LoadBgm()
        {
        }

        /// <summary>
        /// Mute state is left alone, so with music off the new track still plays, but muted.
        /// </summary>
        public void PlayBgm(E_SOUND_BGM eBgm)
        {
            this.bgmSource.clip = this.m_pClipList.getBgm(eBgm);
            this.bgmSource.Play();
        }

        public void NextBgm()
        {
            // Range with int bounds excludes the upper bound, so nBgm is 0, 1 or 2.
            int nBgm = UnityEngine.Random.Range(0, 3);
            // A repeat of the current track rerolls by recursion until it differs; for example
            // current 1, roll 1, then roll 2 plays E_GAME_2.
            if (this.m_nCurrentBgm == nBgm)
            {
                this.NextBgm();
                return;
            }
            this.m_nCurrentBgm = nBgm;
            if (this.m_nCurrentBgm == 0)
            {
                this.PlayBgm(E_SOUND_BGM.E_GAME_0);
            }
            else if (this.m_nCurrentBgm == 1)
            {
                this.PlayBgm(E_SOUND_BGM.E_GAME_1);
            }
            else if (this.m_nCurrentBgm == 2)
            {
                this.PlayBgm(E_SOUND_BGM.E_GAME_2);
            }
        }

        /// <summary>
        /// Picks the first source that is not playing, in the order effectSource1, effectSource2,
        /// effectSource3, efxSource; if all four are busy the effect is dropped. The volume is set
        /// per call, so each source keeps the last volume it was given.
        /// </summary>
        public void PlayEffect(E_SOUND_EFFECT eEffect, float fVolume = 1f)
        {
            if (!this.m_bEffect)
            {
                return;
            }
            if (!this.effectSource1.isPlaying)
            {
                this.effectSource1.clip = this.m_pClipList.getEffect(eEffect);
                this.effectSource1.volume = fVolume;
                this.effectSource1.Play();
            }
            else if (!this.effectSource2.isPlaying)
            {
                this.effectSource2.clip = this.m_pClipList.getEffect(eEffect);
                this.effectSource2.volume = fVolume;
                this.effectSource2.Play();
            }
            else if (!this.effectSource3.isPlaying)
            {
                this.effectSource3.clip = this.m_pClipList.getEffect(eEffect);
                this.effectSource3.volume = fVolume;
                this.effectSource3.Play();
            }
            else if (!this.efxSource.isPlaying)
            {
                this.efxSource.clip = this.m_pClipList.getEffect(eEffect);
                this.efxSource.volume = fVolume;
                this.efxSource.Play();
            }
        }

        public void PlayEffectTap()
        {
            if (!this.m_bEffect)
            {
                return;
            }
            // Needs at least 0.1 banked. Spending 0.1 instead of resetting to zero lets saved time
            // pay for a burst: a timer of 0.35 allows three taps (0.25, 0.15, 0.05) before the
            // fourth is refused.
            if (this.m_fTapTimer < 0.1f)
            {
                return;
            }
            this.m_fTapTimer -= 0.1f;
            // Any sound still playing on the reused slot is cut off so the new tap starts at once.
            if (this.efxTapSouce[this.m_nTapSoundIndex].isPlaying)
            {
                this.efxTapSouce[this.m_nTapSoundIndex].Stop();
            }
            this.efxTapSouce[this.m_nTapSoundIndex].clip = this.m_pClipList.getEffect(E_SOUND_EFFECT.E_EFFECT_09);
            this.efxTapSouce[this.m_nTapSoundIndex].volume = 1f;
            this.efxTapSouce[this.m_nTapSoundIndex].Play();
            this.m_nTapSoundIndex++;
            // Wraps after index 4, so efxTapSouce needs at least five entries.
            if (this.m_nTapSoundIndex >= 5)
            {
                this.m_nTapSoundIndex = 0;
            }
        }

        public void action()
        {
            // Nothing caps this total, so after a pause several taps in a row pass the check in
            // PlayEffectTap.
            this.m_fTapTimer += Time.deltaTime;
        }

        public void StartLoadBgm()
        {
            // m_bLoadingBgm is never cleared in this class, so only the first call starts the
            // loading chain.
            if (this.m_bLoadingBgm)
            {
                return;
            }
            this.m_bLoadingBgm = true;
            base.StartCoroutine(this.LoadSoundBgm(this.m_pClipList.getBgmFileName((E_SOUND_BGM) this.m_nLoadBgmCount)));
        }

        private IEnumerator LoadSoundBgm(string szSound)
        {
            ResourceRequest resourceRequest = Resources.LoadAsync<AudioClip>(szSound);
            // Polls the async request once per frame until it finishes.
            while (!resourceRequest.isDone)
            {
                yield return 0;
            }
            // An asset that is not an AudioClip becomes null here, and null is stored for that
            // index.
            AudioClip pClip = resourceRequest.asset as AudioClip;
            this.m_pClipList.setBgm((E_SOUND_BGM) this.m_nLoadBgmCount, pClip);
            this.m_nLoadBgmCount++;
            // Each finished load starts the next, so clips 1, 2 and 3 load in order; after the
            // third one the count is 4 and isLoadBgm becomes true.
            if (this.m_nLoadBgmCount < 4)
            {
                base.StartCoroutine(this.LoadSoundBgm(this.m_pClipList.getBgmFileName((E_SOUND_BGM) this.m_nLoadBgmCount)));
            }
            else
            {
                this.m_bLoadBgm = true;
            }
        }

        public void BgmOff()
        {
            this.bgmSource.mute = true;
            this.m_bBgm = false;
        }

        public void BgmOn()
        {
            // Stored option off overrides the request and mutes instead.
            if (!LocalServer.getInstance().getLocalOption.isBgm)
            {
                this.BgmOff();
                return;
            }
            this.bgmSource.mute = false;
            this.m_bBgm = true;
        }

        public void EffectOn()
        {
            // As in BgmOn, a stored option of off turns effects off instead of on.
            if (!LocalServer.getInstance().getLocalOption.isFx)
            {
                this.EffectOff();
                return;
            }
            this.m_bEffect = true;
        }

        public void EffectOff()
        {
            this.m_bEffect = false;
        }

        public bool isLoadBgm =>
            this.m_bLoadBgm;

        public bool isLoadEffect =>
            this.m_bLoadEffect;

        /// <summary>
        /// The setter writes the flag first, but BgmOn can still set it back to false if the stored
        /// option is off.
        /// </summary>
        public bool isBgm
        {
            get => 
                this.m_bBgm;
            set
            {
                this.m_bBgm = value;
                if (!this.m_bBgm)
                {
                    this.BgmOff();
                }
                else
                {
                    this.BgmOn();
                }
            }
        }

        public bool isEffect
        {
            get => 
                this.m_bEffect;
            // Unlike EffectOn, this writes the flag without checking the stored option.
            set
            {
                this.m_bEffect = value;
            }
        }

        /// <summary>
        /// Serializable pair of a clip and its effect id, so lists of them can be edited in the
        /// inspector.
        /// </summary>
        [Serializable]
        public class EfxList
        {
            public AudioClip clip;
            public E_SOUND_EFFECT eEfx;
        }
    }
}

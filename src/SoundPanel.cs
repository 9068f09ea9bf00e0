/*
 * Runs the sound menu's two toggles: one mutes or restores every sound effect source of
 * SoundManager, the other its music source. Each toggle flips a local flag, swaps the button
 * sprite and sets the volume to exactly 0 or 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SoundPanel : Singleton<SoundPanel> {
    public AudioClip clic;

    [SerializeField]
    private Button buttonMusic;
    [SerializeField]
    private Button buttonSounds;
    [SerializeField]
    private Sprite spriteMusicOn;
    [SerializeField]
    private Sprite spriteMusicOff;
    [SerializeField]
    private Sprite spriteSoundOn;
    [SerializeField]
    private Sprite spriteSoundOff;

    private bool soundVolumeActive = true;
    private bool musicVolumeActive = true;

    void Start() {
        // Only a volume of exactly 0 counts as off; any other value, such as 0.5, keeps the
        // default on state and sprite.
        if (Singleton<SoundManager>.Instance.efxSourceMultiple.volume == 0) {
            soundVolumeActive = false;
            buttonSounds.image.sprite = spriteSoundOff;
        }
        if (Singleton<SoundManager>.Instance.musicSource.volume == 0) {
            musicVolumeActive = false;
            buttonMusic.image.sprite = spriteMusicOff;
        }
    }

    #region functions utils
    public void SoundControl() {
        soundVolumeActive = !soundVolumeActive;
        float volumeParam = 0f;
        // The off sprite is set first and replaced only when the flag is now on, so the sprite
        // always matches the flag.
        buttonSounds.image.sprite = spriteSoundOff;
        if (soundVolumeActive == true) {
            buttonSounds.image.sprite = spriteSoundOn;
            volumeParam = 1f;
        }

        Singleton<SoundManager>.Instance.efxSourceMultiple.volume = volumeParam;


        // Every per-effect source gets the same volume as the shared one, so muting covers both.
        for (int i = 0; i < Singleton<SoundManager>.Instance.efxSource.Length; i++) {
            Singleton<SoundManager>.Instance.efxSource[i].volume = volumeParam;
        }
    }

    public void MusicControl() {
        musicVolumeActive = !musicVolumeActive;
        float volumeParam = 0f;

        buttonMusic.image.sprite = spriteMusicOff;
        if (musicVolumeActive == true) {
            buttonMusic.image.sprite = spriteMusicOn;
            volumeParam = 1f;
        }

        Singleton<SoundManager>.Instance.musicSource.volume = volumeParam;
    }

    public void PlaySoundButton() {
        Singleton<SoundManager>.Instance.PlaySingle(clic);
    }
    #endregion
}

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace soltenor.Scene.Title {
  /// <summary>
  /// Title menu handlers for scene loading and the options panel holding player names and volumes.
  /// </summary>
  public class TitleEventManager : MonoBehaviour {

    //Input fields to store location and music settings
    public InputField PlayerLeft;
    public InputField PlayerRight;

    //Sound sources and slider
    public AudioClip MusicClip;
    public Slider MusicSlider;
    public AudioClip SoundClip;
    public Slider SoundSlider;

    //Option panel
    public GameObject OptionPanel;

    //sources
    private AudioSource mMusic;
    /// <summary>
    /// Local preview sources for the volume sliders, separate from MusicManager's playback.
    /// </summary>
    private AudioSource mSound;

    /// <summary>
    /// Event: Close option panel.
    /// </summary>
    public void CloseOptions() {
      // Cancelling restores sound and music without saving, leaving the slider values as they were
      // edited.
      MusicManager.Instance().SetStateSound(true);
      MusicManager.Instance().PauseMusic(false);

      SetButtonInteraction(true);
      OptionPanel.SetActive(false);
    }

    /// <summary>
    /// Event: Default all option fields.
    /// </summary>
    public void DefaultOptions() {
      //Default location
      PlayerLeft.text = DataIndex.NAME_LEFT;
      PlayerRight.text = DataIndex.NAME_RIGHT;

      //Default music and sound
      MusicSlider.value = 1f;
      SoundSlider.value = 1f;
    }

    /// <summary>
    /// Event: Load a specific new scene.
    /// </summary>
    public void LoadScene(int scene) {
      SceneManager.LoadScene(scene);

      // The crazy scene starts its music only when its help window is closed, so here music is
      // just paused.
      if (scene != DataIndex.SCENE_CRAZY) {
        MusicManager.Instance().EnterScene(scene);
      }
      else {
        MusicManager.Instance().PauseMusic(true);
      }
    }

    /// <summary>
    /// Event: Open options.
    /// </summary>
    public void OpenOptions() {
      // Game sounds and music are paused while the panel is open so the slider previews are heard
      // alone.
      MusicManager.Instance().SetStateSound(false);
      MusicManager.Instance().PauseMusic(true);

      SetButtonInteraction(false);
      OptionPanel.SetActive(true);
    }

    /// <summary>
    /// Event: Play or stop music.
    /// </summary>
    public void PlayMusic(bool state) {
      if (state) {
        mMusic.Play();
      }
      else {
        mMusic.Stop();
      }
    }

    /// <summary>
    /// Event: Play or stop sound.
    /// </summary>
    public void PlaySound(bool state) {
      if (state) {
        mSound.Play();
      }
      else {
        mSound.Stop();
      }
    }

    /// <summary>
    /// Event: Submit options and close option panel.
    /// </summary>
    public void SubmitOptions() {
      // Values are stored in GameData and saved before MusicManager reads them back, so it gets
      // exactly what was persisted.
      MusicManager.Instance().SetStateSound(true);

      //Save new location
      GameData.Instance().SetNameLeft(PlayerLeft.text);
      GameData.Instance().SetNameRight(PlayerRight.text);

      //Save volume settings
      GameData.Instance().SetVolumeMusic(MusicSlider.value);
      GameData.Instance().SetVolumeSound(SoundSlider.value);

      //Save game data
      GameData.Instance().SaveData();

      MusicManager.Instance().SetVolumeMusic(GameData.Instance().GetVolumeMusic());
      MusicManager.Instance().SetVolumeSound(GameData.Instance().GetVolumeSound());
      MusicManager.Instance().PauseMusic(false);

      SetButtonInteraction(true);
      OptionPanel.SetActive(false);
    }

    //Load game data
    private void LoadGameData() {
      //Load game data from client data
      Debug.Log("Load game data.");

      // Setting slider values here runs before the listeners are added below, so loading does not
      // fire the change handlers.
      PlayerLeft.text = GameData.Instance().GetNameLeft();
      PlayerRight.text = GameData.Instance().GetNameRight();
      MusicSlider.value = GameData.Instance().GetVolumeMusic();
      SoundSlider.value = GameData.Instance().GetVolumeSound();

      //Adjust volumes
      mMusic.volume = GameData.Instance().GetVolumeMusic();
      mSound.volume = GameData.Instance().GetVolumeSound();

      MusicManager.Instance().SetVolumeMusic(GameData.Instance().GetVolumeMusic());
      MusicManager.Instance().SetVolumeSound(GameData.Instance().GetVolumeSound());

      MusicManager.Instance().EnterScene(DataIndex.SCENE_TITLE);

      //Onvalue changed
      MusicSlider.onValueChanged.AddListener(delegate { VolumeMusicChanged(); });
      SoundSlider.onValueChanged.AddListener(delegate { VolumeSoundChanged(); });
    }

    //Enable or disable a button and trigger.
    private void SetButtonInteraction(bool state) {
      //Request all game buttons
      GameObject[] buttons = GameObject.FindGameObjectsWithTag("UiButtons");
      foreach (GameObject button in buttons) {
        //Set button state
        button.GetComponent<Button>().interactable = state;
        // Every object tagged "UiButtons" must carry both a Button and an EventTrigger component.
        button.GetComponent<EventTrigger>().enabled = state;
      }
    }

    // Use this for initialization
    private void Start() {
      //Sound settings
      mMusic = gameObject.AddComponent<AudioSource>();
      // Created here rather than in the scene; LoadGameData needs these sources, so it must run
      // after this.
      mSound = gameObject.AddComponent<AudioSource>();
      mMusic.clip = MusicClip;
      mMusic.loop = true;
      mSound.clip = SoundClip;
      // Looping lets a preview keep playing while its slider is moved.
      mSound.loop = true;

      //Close option window
      OptionPanel.SetActive(false);

      LoadGameData();
    }

    //Event: Volume music changed
    private void VolumeMusicChanged() {
      // Only the preview is changed; the real volume is applied on submit.
      mMusic.volume = MusicSlider.value;
    }

    //Event: Volume sounds changed
    private void VolumeSoundChanged() {
      mSound.volume = SoundSlider.value;
    }
  }
}

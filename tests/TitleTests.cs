/*
 * Plays the title scene and its options panel, the scene changes, the credits, screenshots and
 * threaded sounds, reading the printed lines and the files in the test's directory. Count counts
 * literal occurrences of a line in the output; the line is escaped so that its characters match as
 * written. Option changes reach only the previews until Submit saves them to GameData.dat. Close
 * and Cancel go back without saving.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace soltenor.Tests
{
    public class TitleTests : EngineTest
    {
        private static int Count(string output, string line)
        {
            return Regex.Matches(output, Regex.Escape(line)).Count;
        }

        [Fact]
        public void TitleStartsWithTheSavedSettings()
        {
            // The file is written in the order it is read: left name, right name, music volume,
            // sound volume.
            using (BinaryWriter file = new BinaryWriter(File.Create("GameData.dat")))
            {
                file.Write("TIFA");
                file.Write("AERITH");
                file.Write(0.4f);
                file.Write(0.7f);
            }

            string output = Start();

            Assert.Contains("NameLeft: TIFA\n", output);
            Assert.Contains("NameRight: AERITH\n", output);
            Assert.Contains("MusicSlider: 0.4\n", output);
            Assert.Contains("SoundSlider: 0.7\n", output);
            Assert.Contains("MusicManager: plays MusicTitle (looped) at volume 0.4\n", output);
        }

        [Fact]
        public void OptionsPreviewDefaultSubmitAndClose()
        {
            Start();
            MusicManager music = MusicManager.Instance();
            Run("click Options");
            // Opening options stops the music and silences threaded sounds, and a Classic click
            // does not change the scene while the panel is open.
            Assert.False(music.IsPlayingMusic());
            Assert.DoesNotContain("plays", Capture(() => music.PlaySoundThreaded(DataIndex.SOUND_UI)));
            Assert.DoesNotContain("Enter Scene", Run("click Classic", "frames 2"));

            // a change only reaches the previews until it is submitted.
            Run("set NameLeft tifa");
            // Clicking the music slider previews the music at the slider's value; GameData still
            // holds the old values.
            Assert.Contains("TitleEventManager: plays MusicPreview (looped) at volume 0.3", Run("set MusicSlider 0.3", "click MusicSlider 1"));
            Assert.Equal("CLOUD", GameData.Instance().GetNameLeft());
            Assert.Equal(1f, GameData.Instance().GetVolumeMusic());

            Run("click Default");
            // Default resets the fields to the mixed-case default names and both volumes to 1.
            Assert.Equal(("Cloud", "Squall", "1", "1"), (Shown("NameLeft"), Shown("NameRight"), Shown("MusicSlider"), Shown("SoundSlider")));

            // Submit upper-cases the name, takes the default for an empty right name and holds 1.4
            // to 1. It then replays the title music at 0.3, saves the file and closes the panel.
            string output = Run("set NameLeft tifa", "set NameRight", "set MusicSlider 0.3", "set SoundSlider 1.4", "click Submit");
            Assert.Contains("MusicManager: plays MusicTitle (looped) at volume 0.3", output);
            Assert.True(File.Exists("GameData.dat"));
            GameData data = GameData.Instance();
            Assert.Equal(("TIFA", "SQUALL", 0.3f, 1f), (data.GetNameLeft(), data.GetNameRight(), data.GetVolumeMusic(), data.GetVolumeSound()));
            Assert.Null(GameObject.Find("OptionPanel"));

            // close resumes without saving.
            File.Delete("GameData.dat");
            // Close restarts the title music, leaves GameData as it was and writes no file; after
            // it the Classic click works again.
            output = Run("click Options", "set NameLeft zack", "click Close");
            Assert.Contains("MusicManager: plays MusicTitle", output);
            Assert.Equal("TIFA", data.GetNameLeft());
            Assert.False(File.Exists("GameData.dat"));
            Assert.Contains("Enter Scene (2)", Run("click Classic"));
        }

        [Fact]
        public void SceneChangesAndCancelBackToTitle()
        {
            Start();
            MusicManager music = MusicManager.Instance();
            GameData data = GameData.Instance();

            Assert.Contains("MusicManager: plays MusicClassic (looped)", Run("click Classic", "frames 2"));
            Assert.Equal("Classic Game", Shown("Title"));
            // One Cancel press returns to the title: two objects are destroyed, while the music
            // manager and game data survive the scene change as the same instances.
            string output = Run("button Cancel 1", "frames 2", "button Cancel 0");
            Assert.Contains("MusicManager: plays MusicTitle (looped)", output);
            Assert.Equal(2, Count(output, "Destroy instance."));
            Assert.Same(music, MusicManager.Instance());
            Assert.Same(data, GameData.Instance());
            Assert.NotNull(GameObject.Find("TitleEventManager"));

            output = Run("click Crazy", "frames 2");
            // The crazy scene opens with its help window, so no music starts.
            Assert.DoesNotContain("plays", output);
            Assert.False(music.IsPlayingMusic());
            Assert.Equal("Crazy Game", Shown("Title"));
            Run("button Cancel 1", "frames 2", "button Cancel 0");

            // The credits play their music once, not looped.
            Assert.Contains("MusicManager: plays MusicCredit (once)", Run("click Credits", "frames 2"));
            Assert.NotNull(GameObject.Find("CreditGameManager"));
        }

        [Fact]
        public void CreditsQuitAfterFourSecondsOrOnCancel()
        {
            Start(DataIndex.SCENE_CREDIT);
            // 195 frames pass without quitting; the next 10 frames quit.
            Run("frames 195");
            Assert.False(Engine.QuitRequested);
            Assert.Contains("Quit game", Run("frames 10"));
            Assert.True(Engine.QuitRequested);

            // The quit flag stays set, so the engine is reset before the second start.
            Engine.Reset();
            Start(DataIndex.SCENE_CREDIT);
            Assert.Contains("Escape key pressed. Quit game.", Run("button Cancel 1", "frames 1"));
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void ScreenshotAtMostOnceEveryTwoSecondsInEveryScene()
        {
            Start();
            // One frame with the button held captures once and writes the file.
            Assert.Equal(1, Count(Run("button Screenshot 1", "frames 1"), "Capture: CrazyPong_Screenshot.png"));
            Assert.True(File.Exists("CrazyPong_Screenshot.png"));
            File.Delete("CrazyPong_Screenshot.png");

            Run("click Classic");
            int frames = 0;
            // The button stays held, and frames counts those that pass without a capture. A
            // capture still comes within 101 frames after the scene change, then none for 99
            // frames and one within 3 more, so a held button captures about every 100 frames.
            while (frames < 200 && Count(Run("frames 1"), "Capture:") == 0)
            {
                frames++;
            }
            Assert.InRange(frames, 1, 101);
            Assert.True(File.Exists("CrazyPong_Screenshot.png"));
            Assert.Equal(0, Count(Run("frames 99"), "Capture:"));
            Assert.Equal(1, Count(Run("frames 3"), "Capture:"));
        }

        [Fact]
        public void ThreadedSoundsPlayAtTheSoundVolumeAndGo()
        {
            Start();
            Run("click Options", "set SoundSlider 0.5", "click Submit", "click Classic", "frames 2");

            // The sound's object plays at the submitted sound volume of 0.5.
            Assert.Contains("PrefabAudio(Clone): plays SoundBallHit (once) at volume 0.5", Run("collide Ball PlayerLeft"));
            Run("frames 148");
            // The sound's object stays through 148 frames and is gone 3 frames later.
            Assert.NotNull(GameObject.Find("PrefabAudio(Clone)"));
            Run("frames 3");
            Assert.Null(GameObject.Find("PrefabAudio(Clone)"));

            Run("collide Ball PlayerLeft", "collide Ball PlayerRight", "frames 1");
            // After StopSound, no sound object is found by the next frame.
            MusicManager.Instance().StopSound();
            Run("frames 1");
            Assert.Null(GameObject.Find("PrefabAudio(Clone)"));
        }
    }
}

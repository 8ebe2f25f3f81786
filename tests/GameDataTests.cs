/*
 * Checks that GameData values saved to GameData.dat in the test's own directory come back on the
 * next load. Load resets the engine and runs one frame so that a new GameData reads the file.
 * Names come back upper-cased, an empty name falls back to its default, and volumes are held to
 * 0..1. A short, malformed file gives all four defaults.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace soltenor.Tests
{
    public class GameDataTests : EngineTest
    {
        // a fresh engine whose GameData has started: it reads GameData.dat.
        private static GameData Load()
        {
            Engine.Reset();
            new GameObject("GameData").AddComponent<GameData>();
            Engine.RunFrames(1, 0.02f);
            return GameData.Instance();
        }

        private static (string, string, float, float) Values(GameData data)
        {
            return (data.GetNameLeft(), data.GetNameRight(), data.GetVolumeMusic(), data.GetVolumeSound());
        }

        [Fact]
        public void SavedFileRoundTripsAndBadValuesFallBack()
        {
            GameData data = Load();
            Assert.Equal(("CLOUD", "SQUALL", 1f, 1f), Values(data));

            data.SetNameLeft("Tifa");
            data.SetNameRight("Aerith");
            data.SetVolumeMusic(0.3f);
            data.SetVolumeSound(0.6f);
            data.SaveData();
            Assert.Equal(("TIFA", "AERITH", 0.3f, 0.6f), Values(Load()));

            // Load made a new instance, so the earlier reference is swapped for it before the next
            // changes.
            data = GameData.Instance();
            data.SetNameRight("");
            data.SetVolumeMusic(1.3f);
            data.SetVolumeSound(-0.2f);
            data.SaveData();
            Assert.Equal(("TIFA", "SQUALL", 1f, 0f), Values(Load()));

            File.WriteAllBytes("GameData.dat", new byte[] { 1, (byte)'A' });
            Assert.Equal(("CLOUD", "SQUALL", 1f, 1f), Values(Load()));
        }
    }
}

using System.IO;
using Xunit;

namespace soltenor.Tests
{
    public class TitleTests : EngineTest
    {
        [Fact]
        public void TitleStartsWithTheSavedSettings()
        {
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
    }
}

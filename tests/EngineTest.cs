using System;
using System.IO;
using soltenor.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace soltenor.Tests
{
    /// <summary>
    /// Each test runs alone, in a fresh temporary working directory with a fresh engine, and plays
    /// the game through the example host, as a user would.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        private readonly string mHome = Directory.GetCurrentDirectory();
        private readonly string mDirectory = Directory.CreateTempSubdirectory().FullName;

        protected EngineTest()
        {
            Directory.SetCurrentDirectory(mDirectory);
            Engine.Reset();
        }

        // starts the example on a scene; returns what it printed.
        protected static string Start(int scene = 0)
        {
            return Capture(() => Program.Start(scene));
        }

        // runs the example's commands; returns what they printed.
        protected static string Run(params string[] lines)
        {
            return Capture(() => Array.ForEach(lines, Program.Execute));
        }

        // what the active text, field or slider object shows.
        protected static string Shown(string name)
        {
            GameObject shown = GameObject.Find(name);
            return shown.GetComponent<Text>()?.text ?? shown.GetComponent<Slider>().value.ToString();
        }

        protected static string Capture(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        public void Dispose()
        {
            Engine.Reset();
            Directory.SetCurrentDirectory(mHome);
            Directory.Delete(mDirectory, true);
        }
    }
}

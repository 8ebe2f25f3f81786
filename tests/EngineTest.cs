using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace soltenor.Tests
{
    /// <summary>
    /// Each test runs alone, in a fresh temporary working directory with a fresh engine.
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

        public void Dispose()
        {
            Engine.Reset();
            Directory.SetCurrentDirectory(mHome);
            Directory.Delete(mDirectory, true);
        }
    }
}

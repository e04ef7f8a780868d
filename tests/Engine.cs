using System;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A fresh engine stand-in for each test: no objects, time at zero, PlayerPrefs in a temporary folder.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "slots-tests-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Host.DataPath = DataPath;
            Host.Reset();
        }

        public void Dispose()
        {
            Host.Reset();
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }
    }
}

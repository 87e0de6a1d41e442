using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs on a fresh engine, with empty prefs of its own and the console captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefs = Path.GetTempFileName();
    protected readonly StringWriter console = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(console);
        Engine.Reset(prefs);
    }

    public void Dispose() => File.Delete(prefs);
}

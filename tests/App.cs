using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the app on a fresh data folder through host/, as a user would, and quits it.
public abstract class AppTest : IDisposable
{
    protected readonly string data = Directory.CreateTempSubdirectory("app").FullName;

    protected string Files => Directory.CreateDirectory(Path.Combine(data, "persistent")).FullName;

    protected void Start() => Program.Start(data);

    // a typed command; a handler that throws fails the test
    protected void Run(string line)
    {
        Runtime.errors.Clear();
        Program.Execute(line);
        Assert.Empty(Runtime.errors);
    }

    protected static T Show<T>(string path) => (T)Program.Value(path);

    public void Dispose()
    {
        Program.Quit();
        Directory.Delete(data, true);
    }
}

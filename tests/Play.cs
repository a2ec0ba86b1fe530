using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The scene as the start builds it, woken and run for its first frames, quietly.
/// </summary>
public static class Play
{
    public static SceneBuilder Start()
    {
        Engine.Echo = false;
        SceneBuilder scene = SceneBuilder.Build();
        Engine.Run(0.1f);
        return scene;
    }

    public static bool Logged(string text)
    {
        return Engine.Log.Any(line => line.Contains(text));
    }

    public static void NoExceptions()
    {
        Assert.Empty(Engine.Exceptions);
    }
}

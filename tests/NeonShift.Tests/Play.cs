using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game's scenes through the stand-in's host, as the example does.</summary>
static class Play
{
    /// <summary>A fresh device: the scene loaded and its first frame run.</summary>
    public static void Load(int scene, int seed = 1)
    {
        Host.Reset(seed);
        Scenes.Register();
        Host.Load(scene);
        Host.Frame();
    }

    public static NeonShiftApplication App => Object.FindObjectOfType<NeonShiftApplication>();
    public static GameObject Player => GameObject.Find("Player");

    /// <summary>GameScene with the run begun by the start button.</summary>
    public static NeonShiftApplication Begin(int seed = 1)
    {
        Load(1, seed);
        Player.SendMessage("HandleControls");
        Host.Frame();
        return App;
    }
}

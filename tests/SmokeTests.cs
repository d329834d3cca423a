using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void SceneBuildsAndRuns()
    {
        Host.Reset();
        Host.AddScene("S", 0, () => new GameObject("A").AddComponent<FPSDisplay>());
        Host.LoadScene("S");
        Host.Step(5);
        Assert.NotNull(GUI.lastLabel);
    }
}

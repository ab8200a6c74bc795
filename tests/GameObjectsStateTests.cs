using UnityEngine;
using Xunit;

public class GameObjectsStateTests
{
    [Fact]
    public void FlagsAreSetReadAndUnsetOnceStartHasClearedThem()
    {
        StandIn.Reset();
        GameObjectsState state = null;
        StandIn.RegisterScene("Flags", () =>
        {
            state = new GameObject("GameObjectsState").AddComponent<GameObjectsState>();
            state.SetState(FLAG_STATE_ID.S41_ROTATE_CAMERA_TUTORIAL);
        });
        UnityEngine.SceneManagement.SceneManager.LoadScene("Flags");
        StandIn.RunFrames(1);
        Assert.False(state.GetState(FLAG_STATE_ID.S41_ROTATE_CAMERA_TUTORIAL));

        state.SetState(FLAG_STATE_ID.S41_ROTATE_CAMERA_TUTORIAL);
        state.SetState(FLAG_STATE_ID.S41_ROTATE_CAMERA_TUTORIAL);
        StandIn.RunFrames(1);
        Assert.True(state.GetState(FLAG_STATE_ID.S41_ROTATE_CAMERA_TUTORIAL));
        Assert.Equal(1, state.GetArrayListSize());
        state.UnsetState(FLAG_STATE_ID.S41_ROTATE_CAMERA_TUTORIAL);
        Assert.False(state.GetState(FLAG_STATE_ID.S41_ROTATE_CAMERA_TUTORIAL));

        Assert.True(state.GetState(FLAG_STATE_ID.ALWAYS));
        state.SetState(FLAG_STATE_ID.NULL);
        Assert.False(state.GetState(FLAG_STATE_ID.NULL));
        Assert.Equal(0, state.GetArrayListSize());
    }
}

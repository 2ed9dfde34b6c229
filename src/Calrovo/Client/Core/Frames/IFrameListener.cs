/*
 * Per-frame and scene-load callbacks; OnFrame receives the frame time by readonly reference.
 */
namespace Calrovo.Client.Core.Frames;

public interface IFrameListener
{
    void OnFrame(in FrameTime time);

    void OnSceneLoaded();
}

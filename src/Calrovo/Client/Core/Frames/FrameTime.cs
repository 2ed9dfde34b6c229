/*
 * The frame time handed to IFrameListener.OnFrame.
 */
namespace Calrovo.Client.Core.Frames;

public readonly struct FrameTime
{
}

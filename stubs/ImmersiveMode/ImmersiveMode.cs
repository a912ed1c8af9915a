// Stand-in for ImmersiveMode, the Android full-screen (immersive mode) plugin bridge, which no
// package registry serves. On this desktop there is no Android activity to register.
/// <summary>
/// Registers the current Android activity for immersive full screen; a desktop window has none.
/// </summary>
public static class ImmersiveMode
{
    public static void AddCurrentActivity()
    {
    }
}

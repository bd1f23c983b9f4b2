namespace Push
{
    /// <summary>
    /// Enum to identify and set with the current game platform
    /// </summary>
    public enum PushPlatform {
        WINDOWS, 
        MACOSX, 
        PS3,
        WIIU,
        OTHER
    };
}

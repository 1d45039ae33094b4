using System;

/// <summary>
/// Names a sound a gun class uses; a class may carry several.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class SoundClipAttribute : Attribute {
    public string clipName;

    public SoundClipAttribute(string clipName) {
        this.clipName = clipName;
    }
}

using UnityEngine;

/// <summary>
/// Interface chứa các hàm bắt buộc phải có khi implement sang một transition mới
/// </summary>
public interface TransitionActionDelegate
{
    /// <summary>
    /// Begin runs first, IsFinished is polled until it returns true, and then End runs.
    /// </summary>
    void Begin();
    bool IsFinished();
    void End();
}

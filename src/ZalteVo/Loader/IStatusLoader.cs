/*
 * Lets callers poll a loading task for completion and progress.
 */
namespace ZalteVo.Loader
{
    public interface IStatusLoader
    {
        bool isDone { get; }
        float progress { get; }
    }
}

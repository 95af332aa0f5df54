/// <summary>
/// Something BundleManager waits for until it has loaded.
/// </summary>
public interface IAsyncLoader
{
    bool IsLoaded { get; }
}

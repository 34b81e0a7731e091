/// <summary>
/// One entry for WwwLoaderManager: the url, the cache version it is kept under, and what it holds.
/// </summary>
public class WwwLoaderPath
{
    public string url;
    public int version;
    public WwwLoaderTypeEnum type;

    public WwwLoaderPath(string url, int version, WwwLoaderTypeEnum type)
    {
        this.url = url;
        this.version = version;
        this.type = type;
    }
}

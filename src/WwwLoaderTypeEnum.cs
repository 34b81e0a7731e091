/// <summary>
/// What a WwwLoaderPath points at.
/// </summary>
public enum WwwLoaderTypeEnum
{
    ASSET_BUNDLE
}

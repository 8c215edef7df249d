/*
 * The asset bundles the game loads from; each is a folder under Resources.
 */
namespace HOF
{
    public enum AssetBundleNames
    {
        textures,
    }
}

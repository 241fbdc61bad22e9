/// <summary>
/// Implemented by objects that react when the editor saves assets.
/// </summary>
public interface ST_IAssetModificationProcessable
{
    //  ================================================================================
    //  FUNCTIONS
    //  ================================================================================
    void Asset_OnWillSaveAssets_Event();           //  AssetModificationProcessor
}

/// <summary>
/// Contract requiring one parameterless void method, ProcessAssetModification, for types handled
/// during asset modification processing.
/// </summary>
public interface ST_IAssetModificationProcessable
{
    //  ================================================================================
    //  FUNCTIONS
    //  ================================================================================
    void ProcessAssetModification();           //  AssetModificationProcessor
}

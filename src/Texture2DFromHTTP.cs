/// <summary>
/// Texture widget of the next-episode key art; callers use only the texture widget's members.
/// </summary>
public class Texture2DFromHTTP : UITexture
{
}

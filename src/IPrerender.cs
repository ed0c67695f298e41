/// <summary>
/// Interface to represent objects that have some specific content to be processed
/// before being on the actual drawing stacvk
/// </summary>
public interface IPrerender
{
    /// <summary>
    /// Perform any content that is being prerendered to the selected surface
    /// </summary>
    void render();
}

/*
 * Holds a texture path and loads the texture on LoadContent. Clone copies the path and shares the
 * same Texture2D object instead of loading a new one.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

class ImageInfo
{
    public Texture2D image {get; protected set;}
    string textureFile;

    public ImageInfo(string _textureFile)
    {
        textureFile = _textureFile;
    }

    //so clone can actually work
    private ImageInfo()
    {

    }

    public virtual void LoadContent(ContentManager content)
    {
        image = content.Load<Texture2D>(textureFile);
    }

    public virtual ImageInfo Clone()
    {
        ImageInfo clone = new ImageInfo();
        clone.image = image;
        clone.textureFile = textureFile;
        return clone;
    }
}

/*
 * Holds the head, body and tail textures of one snake skin, set once by the constructor and
 * read-only afterwards.
 */
using UnityEngine;

public class SnakeSkinContainer
{
    public SnakeSkinContainer(Texture2D headTexture, Texture2D bodyTexture, Texture2D tailTexture)
    {
        HeadTexture = headTexture;
        BodyTexture = bodyTexture;
        TailTexture = tailTexture;
    }

    public Texture2D HeadTexture { get; private set; }
    public Texture2D BodyTexture { get; private set; }
    public Texture2D TailTexture { get; private set; }
}

/*
 * Lists four view choices: Album, Artist, Genre and Video.
 */
namespace Torrimex.Navsuite.Applications.Dialog
{
    [System.Reflection.ObfuscationAttribute(Feature = "renaming")]
    enum ViewBy
    {
        Album,
        Artist,
        Genre,
        Video,
    }
}

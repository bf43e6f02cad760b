/*
 * Kinds and subkinds of lesson tiles; Unknown is each enum's zero value, so a field that is never
 * set reads as Unknown.
 */
namespace LorsaTec.Conduit.Learn
{
    internal enum TileType
    {
        Unknown,
        LetMeTry,
        LearnMore,
        ViewImage,
        eDemo,
        FillerImage,
        eTip,
        Custom
    }

    internal enum TileSubtype
    {
        Unknown,
        SlideShow,
        TextAudio,
        ViewImage,
        Link
    }
}

/*
 * Resampling quality hints, from default through nearest neighbour, bilinear and averaging to
 * bicubic, numbered zero to four.
 */
namespace SmartUIFramework.Imaging.Native
{
    public enum InterpolationHint
    {
        InterpolationHintDefault = 0,
        InterpolationHintNearestNeighbor = 1,
        InterpolationHintBilinear = 2,
        InterpolationHintAveraging = 3,
        InterpolationHintBicubic = 4,
    }
}

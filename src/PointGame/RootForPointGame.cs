namespace PointGame
{
    /// <summary>
    /// The point game's root on its scene.
    /// </summary>
    public class RootForPointGame : LMMonoSingleton<RootForPointGame>
    {
        /// <summary>
        /// [table size, seat item]: 1 where the item is used at that table size, at most table size
        /// ones a row. Item 0 is the local player's seat.
        /// </summary>
        internal static int[,] mSeatOpenSet =
        {
            { 0, 0, 0, 0, 0, 0, 0 },
            { 1, 0, 0, 0, 0, 0, 0 },
            { 1, 0, 0, 1, 0, 0, 0 },
            { 1, 0, 1, 0, 0, 1, 0 },
            { 1, 0, 1, 1, 0, 1, 0 },
            { 1, 1, 0, 1, 1, 0, 1 },
            { 1, 1, 1, 0, 1, 1, 1 },
            { 1, 1, 1, 1, 1, 1, 1 },
        };

        /// <summary>
        /// The domino game's id in game messages.
        /// </summary>
        internal string mGameID = "5";
    }
}

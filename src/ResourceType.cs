namespace utilities
{
    /// <summary>
    /// The three resources of the game: Structure produces them, PlayerManager holds them.
    /// </summary>
    public enum ResourceType
    {
        Wood,
        Fish,
        Coin
    }
}

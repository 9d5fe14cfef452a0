namespace BirdHouse
{
    ///This is the destinion of the generated image.
    public enum Destination
    {
        ///Image destined for printer.
        PRINTER = 1,

        ///Image destined for viewing display.
        DISPLAY = 2,
    }

    ///This is the description of the house pieces to be drawn.
    public enum HouseParts
    {
        /// <summary>
        /// Values start at 1, so a default HouseParts, which is 0, names no part.
        /// </summary>
        ROOF = 1,
        WALLS = 2,
        FLOOR = 3,
        FRONTFACE = 4,
        REARFACE = 5,
        FACES = 6,
        MODEL = 7,
    }
}

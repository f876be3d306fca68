namespace Torrimex.Navsuite.Common
{
    /// <summary>
    /// A chart icon and its colour (the default waypoint and event-mark icons).
    /// </summary>
    public struct IconDescriptor
    {
        private readonly string _iconID;
        private readonly byte _colorID;

        /// <param name="iconId">Id of the icon.</param>
        /// <param name="colorId">Id of the colour.</param>
        public IconDescriptor(string iconId, byte colorId)
        {
            _iconID = iconId;
            _colorID = colorId;
        }

        /// <summary>
        /// Id of the icon.
        /// </summary>
        public string IconID
        {
            get { return _iconID; }
        }

        /// <summary>
        /// Id of the colour.
        /// </summary>
        public byte ColorID
        {
            get { return _colorID; }
        }
    }
}

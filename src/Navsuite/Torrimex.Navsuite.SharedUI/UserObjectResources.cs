using System.Collections.Generic;
using System.Drawing;

namespace Torrimex.Navsuite.SharedUI
{
    /// <summary>
    /// Resources of the user objects (waypoints, event marks, routes) of a chart view: the palette their
    /// colour ids index.
    /// </summary>
    public class UserObjectResources
    {
        private static readonly Color[] Palette =
        {
            Color.Black, Color.Red, Color.Green, Color.Yellow, Color.Blue, Color.Magenta, Color.Cyan, Color.White,
            Color.Orange, Color.Gray
        };

        private static readonly Dictionary<int, UserObjectResources> _instances = new Dictionary<int, UserObjectResources>();

        private UserObjectResources()
        {
        }

        /// <summary>
        /// The resources of a chart view (0: the first).
        /// </summary>
        public static UserObjectResources Instance(int index)
        {
            lock (_instances)
            {
                UserObjectResources resources;
                if (!_instances.TryGetValue(index, out resources))
                {
                    resources = _instances[index] = new UserObjectResources();
                }
                return resources;
            }
        }

        /// <summary>
        /// The colour of a colour id; ids past the palette wrap round it.
        /// </summary>
        public Color GetColor(byte colorId)
        {
            return Palette[colorId % Palette.Length];
        }
    }
}

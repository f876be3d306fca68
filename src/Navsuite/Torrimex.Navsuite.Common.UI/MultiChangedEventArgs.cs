using System;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// State-changed event of a MultiButton and of the soft-key menu delegates.
    /// </summary>
    public delegate void MultiChangedEventHandler(object sender, MultiChangedEventArgs e);

    /// <summary>
    /// What a pressed MultiButton carries.
    /// </summary>
    public class MultiButtonTemplate
    {
        /// <summary>
        /// The data the button stands for, e.g. "Page|Page02".
        /// </summary>
        public string DomainData { get; set; }
    }

    /// <summary>
    /// Arguments of MultiChangedEventHandler: the template of the pressed button.
    /// </summary>
    public class MultiChangedEventArgs : EventArgs
    {
        private readonly MultiButtonTemplate _eventTemplate;

        public MultiChangedEventArgs(MultiButtonTemplate template)
        {
            _eventTemplate = template;
        }

        public MultiButtonTemplate EventTemplate
        {
            get { return _eventTemplate; }
        }
    }
}

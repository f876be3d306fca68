using System;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Base of the events published when one setting changes: carries the new value, which the
    /// event mediator passes to the handlers.
    /// </summary>
    /// <typeparam name="T">Type of the setting.</typeparam>
    public abstract class SettingChangedEventArgs<T> : EventArgs
    {
        private readonly T _newValue;

        /// <param name="newValue">The new value of the setting.</param>
        protected SettingChangedEventArgs(T newValue)
        {
            _newValue = newValue;
        }

        /// <summary>
        /// The new value of the setting.
        /// </summary>
        public T NewValue
        {
            get { return _newValue; }
        }
    }
}

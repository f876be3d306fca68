using System;

namespace Torrimex.Navsuite.EventMediatorInterface
{
    /// <summary>
    /// Marks a method as the handler of a published event type. The method takes the values the
    /// event carries, in the order it declares them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class EventHandlerAttribute : Attribute
    {
        private readonly Type _eventType;
        private readonly bool _passThrough;

        public EventHandlerAttribute(Type eventType) : this(eventType, false)
        {
        }

        public EventHandlerAttribute(Type eventType, bool passThrough)
        {
            _eventType = eventType;
            _passThrough = passThrough;
        }

        /// <summary>
        /// The type of the event handled.
        /// </summary>
        public Type EventType
        {
            get { return _eventType; }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torrimex.Navsuite.EventMediatorInterface;

namespace Torrimex.Navsuite.EventMediator
{
    /// <summary>
    /// Publish/subscribe of the Navsuite events, in process. A subscriber's methods marked
    /// [EventHandler(typeof(XxxEventArgs))] are called with the values each published XxxEventArgs carries;
    /// a subscribed control that has been disposed is called no more.
    /// </summary>
    public static class EventMediatorFacade
    {
        private class Subscription
        {
            public object Subscriber;
            public MethodInfo Method;
            public Type EventType;
            public bool OnGuiThread;
        }

        private static readonly List<Subscription> _subscriptions = new List<Subscription>();

        /// <summary>
        /// Subscribes the [EventHandler] methods of an object.
        /// </summary>
        /// <param name="subscriber">The object whose marked methods handle events.</param>
        /// <param name="onGuiThread">Call the handlers on the thread of the subscriber (a control).</param>
        public static void Subscribe(object subscriber, bool onGuiThread = false)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            lock (_subscriptions)
            {
                // Private methods of base classes are found only by walking each type with
                // DeclaredOnly.
                for (Type type = subscriber.GetType(); type != null; type = type.BaseType)
                {
                    foreach (MethodInfo method in type.GetMethods(flags | BindingFlags.DeclaredOnly))
                    {
                        foreach (EventHandlerAttribute attribute in method.GetCustomAttributes(typeof(EventHandlerAttribute), false))
                        {
                            // Subscribing the same object twice adds its handlers twice, so they
                            // are called twice. One Unsubscribe removes both.
                            _subscriptions.Add(new Subscription { Subscriber = subscriber, Method = method, EventType = attribute.EventType, OnGuiThread = onGuiThread });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes every subscription of an object.
        /// </summary>
        public static void Unsubscribe(object subscriber)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => ReferenceEquals(s.Subscriber, subscriber));
            }
        }

        /// <summary>
        /// Calls every handler of the event's type with the values the event carries.
        /// </summary>
        public static void Publish(EventArgs publishableEvent)
        {
            // Handlers run on a snapshot outside the lock, so they may subscribe or unsubscribe
            // while an event is being published.
            Subscription[] handlers;
            lock (_subscriptions)
            {
                // A control disposed without unsubscribing gets no more events.
                _subscriptions.RemoveAll(s => s.Subscriber is Control && ((Control)s.Subscriber).IsDisposed);
                // Only an exact type match is handled, so a handler for a base event type never
                // sees derived events.
                handlers = _subscriptions.Where(s => s.EventType == publishableEvent.GetType()).ToArray();
            }
            // Handler parameters take these values by position, not by name: parameter i gets the
            // i-th public property in metadata-token order.
            object[] values = publishableEvent.GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .OrderBy(p => p.MetadataToken)
                .Select(p => p.GetValue(publishableEvent, null))
                .ToArray();
            foreach (Subscription handler in handlers)
            {
                object[] arguments = GetArguments(handler.Method.GetParameters(), publishableEvent, values);
                Control control = handler.Subscriber as Control;
                if (handler.OnGuiThread && control != null && control.IsHandleCreated && control.InvokeRequired)
                {
                    // Invoke waits until the handler returns on the control's thread.
                    control.Invoke(new Action(() => handler.Method.Invoke(handler.Subscriber, arguments)));
                }
                else
                {
                    handler.Method.Invoke(handler.Subscriber, arguments);
                }
            }
        }

        private static object[] GetArguments(ParameterInfo[] parameters, EventArgs publishableEvent, object[] values)
        {
            // A handler with one parameter that accepts the event object gets the event itself,
            // not its values.
            if (parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(publishableEvent))
            {
                return new object[] { publishableEvent };
            }
            object[] arguments = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                // A trailing params array takes every remaining value. For example, values {a, b,
                // c} and (x, params object[] r) give x = a and r = {b, c}.
                if (i == parameters.Length - 1 && parameters[i].IsDefined(typeof(ParamArrayAttribute), false))
                {
                    object[] rest = values.Skip(i).ToArray();
                    Array typed = Array.CreateInstance(parameters[i].ParameterType.GetElementType(), rest.Length);
                    Array.Copy(rest, typed, rest.Length);
                    arguments[i] = typed;
                }
                else
                {
                    // Missing values are passed as null, and values beyond the parameter count are
                    // dropped.
                    arguments[i] = i < values.Length ? values[i] : null;
                }
            }
            return arguments;
        }
    }
}
